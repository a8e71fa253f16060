/*
 * Enumerations shared across the game, naming prompt buttons, item kinds, rating levels, zones,
 * buyer points, bills, settings pages and upgrades.
 */
namespace Game
{
    /// <summary>
    /// Names the prompt buttons; BuildSystem hides Rotate and Cancel when a placement ends, and the
    /// thief uses Use.
    /// </summary>
    public enum InteractionButtons
    {
        Use,
        Take,
        Place,
        Rotate,
        UseTake,
        Purchase,
        Cancel,
        Throw,
        Clean,
        Clear,
        Repair,
        Eat,
        Replenish
    }

    public enum ItemType
    {
        Goods,
        Furniture,
        Product,
        Misc
    }

    public enum GoodsCategory
    {
        Cart,
        Orders,
        Monitors,
        TradeRacks
    }

    public enum ShelfType
    {
        None
    }

    /// <summary>
    /// Values 0 to 4 match the index of the rating levels in AutoStarsUpdater, which casts that
    /// index to this type, so the order must not change.
    /// </summary>
    public enum RatingStarLevel
    {
        First,
        Second,
        Third,
        Fourth,
        Fifth
    }

    public enum ProductType
    {
        Hunger,
        Hydration
    }

    /// <summary>
    /// Given to each SoundZoneHook; the shop's sound zone is built with Shop.
    /// </summary>
    public enum SoundZone
    {
        Outside,
        Shop
    }

    public enum InfoTheme
    {
        Welcome,
        Cashbox,
        Computer,
        ElectricBox
    }

    /// <summary>
    /// Kinds of buyer points; the scene builder names each point after its kind, for example "Spawn
    /// Point" or "Exit Point".
    /// </summary>
    public enum PointType
    {
        Spawn,
        Shelf,
        Cashbox,
        Exit,
        VendingMachine
    }

    public enum BuyerType
    {
        Male,
        Female
    }

    public enum BillType
    {
        Electricity,
        Tax,
        Square
    }

    /// <summary>
    /// Where a settings menu sits; the pause menu's settings pages are built with InPauseMenu.
    /// </summary>
    public enum SettingsMenuType
    {
        InMainMenu,
        InPauseMenu
    }

    public enum SettingsMenuPages
    {
        Main,
        Game,
        Volume,
        Graphics
    }

    public enum UpgradeType
    {
        AdditionalAreaLeft,
        AdditionalAreaRight,
        CCTV,
        Turnstile,
        MarkupLevelFirst,
        MarkupLevelTwo,
        MarkupLevelThree,
        MarkupLevelFour,
        Barker
    }
}
