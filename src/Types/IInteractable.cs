/*
 * Contracts for objects the player can interact with and for components that load saved data.
 */
namespace Game
{
    public interface IInteractable
    {
        string ItemName { get; set; }
        InteractionButtons InteractionButtons { get; set; }

        void Interact();
    }

    public interface ILoadingData
    {
        void LoadSavedData();
    }
}
