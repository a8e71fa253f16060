/*
 * A vending machine the player interacts with: the interaction key gives a random item from
 * itemsList for one bottle, and the replenish key refills it to the maximum for one money unit per
 * missing bottle. The bottle count is saved to GameData.json on every change through
 * CurAmountOfBottles and restored in Start, and BottlesVisualization shows the fill model that
 * matches it. Interact checks the keys itself, so it acts only in a frame where its caller runs it
 * while a key goes down. A second copy of the machine gives its ItemData to the inventory and
 * destroys itself instead.
 */
using UnityEngine;
using Game.ItemsManager;

namespace Game
{
    public class VendingMachineHook : MonoBehaviour, IInteractable
    {
        #region Variables

        public static VendingMachineHook Instance;
        public InteractionButtons replenishButton = InteractionButtons.Replenish;
        public InteractionButtons interactionButtons;

        #region Item Data

        public Item ItemData;
        /// <summary>
        /// The refill target and the default when no save exists; the bands in BottlesVisualization
        /// assume a top of 150.
        /// </summary>
        int _maxAmountOfBottles = 150; // [NOTE] 150
        int _bottleUnitPrice = 1; // [NOTE] 1

        int _curAmountOfBottles;
        public int CurAmountOfBottles
        {
            get { return _curAmountOfBottles; }

            // Every assignment writes the count to GameData.json; Start sets the field directly,
            // so loading causes no write.
            set
            {
                _curAmountOfBottles = value;
                ES3.Save<int>("VendingMachine", _curAmountOfBottles, "GameData.json");
            } 
        }

        public string ItemName
        {
            // Appends the stock to the item's name, so with 40 bottles left it ends in (40/150);
            // the setter renames ItemData, not this text.
            get { return $"{ItemData.Name} ({_curAmountOfBottles}/{_maxAmountOfBottles})"; }

            set { ItemData.Name = value; }
        }

        #endregion

        #region VisualsManagement

        [Space]
        [SerializeField] GameObject Fill150GO;
        [SerializeField] GameObject Fill125GO;
        [SerializeField] GameObject Fill100GO;
        [SerializeField] GameObject Fill75GO;
        [SerializeField] GameObject Fill50GO;
        [SerializeField] GameObject Fill25GO;

        [SerializeField] Item[] itemsList;

        [SerializeField] AudioSource sfxSource;
        [SerializeField] AudioClip vendingInteractionClip;
        #endregion

        #endregion

        #region Override Properties

        /// <summary>
        /// Exposes the interactionButtons field for IInteractable.
        /// </summary>
        public InteractionButtons InteractionButtons
        {
            get { return interactionButtons; }
            set { interactionButtons = value; }
        }

        #endregion

        #region Main Methods

        public void Interact()
        {
            if (Input.GetKeyDown(GameManager.Instance.InputData.Interaction))
            {
                // [IF] There is not enough space in player's inventory
                if (!InventoryController.Instance.CanAddMoreItems()) return;

                // [IF] The vending machine is empty
                if (_curAmountOfBottles <= 0) return;

                // Decrements through the property, so the new count is saved before the model
                // updates.
                CurAmountOfBottles--; // [NOTE] Decrement bottles amount in a vending machine
                BottlesVisualization(); // [NOTE] Graphical representation of bottles amount in a vending machine

                PlaySFX(); // [NOTE] Play sfx
                // Integer Random.Range excludes its maximum, giving an index from 0 to Length - 1;
                // the item comes at random from itemsList, not from ItemData.
                InventoryController.Instance.TryAddItem(itemsList[Random.Range(0, itemsList.Length)]); // [NOTE] Get random item and put it in player's inventory
            }

            if (Input.GetKeyDown(GameManager.Instance.InputData.Replenish))
            {
                // The cost covers only missing bottles: with 40 left, (150 - 40) * 1 = 110 money;
                // a full machine costs 0 and still refills and plays the sound.
                int payAmount = (_maxAmountOfBottles - _curAmountOfBottles) * _bottleUnitPrice;

                // [IF] There is not enough gold pieces
                if (GameManager.Instance.Money < payAmount)
                {
                    NotificationController.Instance.ShowNotification("Notification01", 15f);
                    return;
                }

                GameManager.Instance.Money -= payAmount;
                // Assigning through the property saves the full count.
                CurAmountOfBottles = _maxAmountOfBottles;
                BottlesVisualization();

                // AUDIO
                AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ObjectPickup", true);
            } 
        }

        /// <summary>
        /// The first machine becomes Instance; any later one hands its ItemData to the inventory,
        /// shows a notification and destroys itself, so later copies do not remain.
        /// </summary>
        private void Awake()
        {
            // [IF] The instance hasn't been initialized yet
            if (Instance == null)
                Instance = this;

            // [IF] The instance has already been initialized
            else if (Instance != this)
            {
                InventoryController.Instance.TryAddItem(ItemData); // [NOTE] Add a unique item to player's inventory

                NotificationController.Instance.ShowNotification("Notification14", 5f);
                Destroy(gameObject);
            }
        }

        private void Start()
        {
            // Loads the saved count, or 150 when no value is stored, then shows the matching
            // model.
            _curAmountOfBottles = ES3.Load<int>("VendingMachine", "GameData.json", _maxAmountOfBottles);
            BottlesVisualization();
        }

        /// <summary>
        /// Shows at most one fill model, in 25-bottle bands: 126 to 150 shows Fill150, 101 to 125
        /// shows Fill125, and so on down to 1 to 25, which shows Fill25; 0 hides all of them, and a
        /// count outside 0 to 150 changes nothing.
        /// </summary>
        private void BottlesVisualization()
        {
            // 150 -> 125
            if (_curAmountOfBottles <= 150 && _curAmountOfBottles > 125)
            {
                // [NOTE] Switch 3D models
                Fill150GO.SetActive(true);

                Fill125GO.SetActive(false);
                Fill100GO.SetActive(false);
                Fill75GO.SetActive(false);
                Fill50GO.SetActive(false);
                Fill25GO.SetActive(false);

            }
            // 125 -> 100
            else if (_curAmountOfBottles <= 125 && _curAmountOfBottles > 100)
            {
                // [NOTE] Switch 3D models
                Fill125GO.SetActive(true);

                Fill150GO.SetActive(false);
                Fill100GO.SetActive(false);
                Fill75GO.SetActive(false);
                Fill50GO.SetActive(false);
                Fill25GO.SetActive(false);
            }
            // 100 -> 75
            else if (_curAmountOfBottles <= 100 && _curAmountOfBottles > 75)
            {
                // [NOTE] Switch 3D models
                Fill100GO.SetActive(true);

                Fill150GO.SetActive(false);
                Fill125GO.SetActive(false);
                Fill75GO.SetActive(false);
                Fill50GO.SetActive(false);
                Fill25GO.SetActive(false);
            }
            // 75 -> 50
            else if (_curAmountOfBottles <= 75 && _curAmountOfBottles > 50)
            {
                // [NOTE] Switch 3D models
                Fill75GO.SetActive(true);

                Fill150GO.SetActive(false);
                Fill125GO.SetActive(false);
                Fill100GO.SetActive(false);
                Fill50GO.SetActive(false);
                Fill25GO.SetActive(false);
            }
            // 50 -> 25
            else if (_curAmountOfBottles <= 50 && _curAmountOfBottles > 25)
            {
                // [NOTE] Switch 3D models
                Fill50GO.SetActive(true);

                Fill150GO.SetActive(false);
                Fill125GO.SetActive(false);
                Fill100GO.SetActive(false);
                Fill75GO.SetActive(false);
                Fill25GO.SetActive(false);
            }
            // 25 -> 0
            else if (_curAmountOfBottles <= 25 && _curAmountOfBottles > 0)
            {
                // [NOTE] Switch 3D models
                Fill25GO.SetActive(true);

                Fill150GO.SetActive(false);
                Fill125GO.SetActive(false);
                Fill100GO.SetActive(false);
                Fill75GO.SetActive(false);
                Fill50GO.SetActive(false);
            }
            // 0 -> ...
            else if (_curAmountOfBottles == 0)
            {
                // [NOTE] Switch 3D models
                Fill150GO.SetActive(false);
                Fill125GO.SetActive(false);
                Fill100GO.SetActive(false);
                Fill75GO.SetActive(false);
                Fill50GO.SetActive(false);
                Fill25GO.SetActive(false);
            }
        }

        public void PlaySFX()
        {
            // Plays the clip on the source without interrupting any sound it is already playing.
            sfxSource.PlayOneShot(vendingInteractionClip);
        }

        #endregion
    }
}
