/*
 * Models one customer visit as public steps and state flags: go to a shelf point, take goods, pay
 * at the cashbox or the vending machine, then leave. The list of shelf points is copied from
 * BuyersController at Start. Shelves this buyer has bought from are removed from that copy, so
 * ChooseAnotherShelf does not return to them. Payments go into GameManager.CashboxMoney and are
 * announced through UIController. When the buyer is destroyed it updates the counters and may post
 * a review.
 */
using System;
using System.Collections.Generic;
using Game.ItemsManager;
using NodeCanvas.Framework;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game
{
    public class BuyerController : MonoBehaviour
    {
        #region Props
        
        /// <summary>
        /// True exactly when BuyersController.CheckVendingMachine returns true.
        /// </summary>
        public bool IsVendingMachineNotNull 
        { 
            get 
            {
                if (BuyersController.Instance.CheckVendingMachine())
                    return true;
                else
                    return false;
            }
        }
        
        public bool IsShopOpened { get => GameManager.Instance.isShopOpened; }
        /// <summary>
        /// Assumes the parent of ShelfPoint carries a ShelfController.
        /// </summary>
        public bool IsShelfEmpty { get => ShelfPoint.transform.parent.GetComponent<ShelfController>().IsItemsNullOrEmpty(); }

        public BuyerType BuyerType;
        public SoundZone BuyerZone;

        public float WaitTime;
        public float CashboxWaitTime;

        public int AmountOfPurchase;
        [Space]
        public GameObject BoxObject;
        public GameObject ShelfPoint;
        public GameObject CashboxPoint;
        public GameObject ExitPoint;
        public GameObject VendingMachinePoint;
        
        public bool IsBought;
        public bool IsBuying;

        public bool IsMoveToExit;
        
        [Space]
        public List<Item> GoodOfPurchase = new List<Item>();
        
        List<BuyerPoint> shelfPoints = new List<BuyerPoint>();
        
        string[] maleHmmSounds = { "Male.Hmm01", "Male.Hmm02", "Male.Hmm03" };
        string[] femaleHmmSounds = { "Female.Hmm01", "Female.Hmm02", "Female.Hmm03" };
        
        private bool _isDirtySpawned;

        private int VendingMachineValue { get => BuyersController.Instance.VendingMachineValue; }

        public GameObject ObjectToLookAt 
        {
            // Reads the GameObject stored in the Blackboard variable _curPoint and returns its
            // parent, so that variable must hold a GameObject that has a parent.
            get { return ((GameObject)_blackboard.GetVariable("_curPoint").value).transform.parent.gameObject; } 
        }
        
        private Animation _animation;
        private ShelfController _shelfController;
        private Blackboard _blackboard;
        
        #endregion

        #region Functions
        
        private void Awake()
        {
            _animation = this.gameObject.GetComponent<Animation>(); 

        }
        
        private void Start()
        {
            // The shelf points go into this buyer's own list, so removing visited shelves later
            // does not change the shared list.
            shelfPoints.AddRange(BuyersController.Instance.shelfPoints);
            _blackboard = this.gameObject.GetComponent<Blackboard>();
            GameManager.Instance.ShopVisitorsDay++;
            BoxObject.SetActive(false);
            
            // A buyer spawned without a ShelfPoint destroys itself, and its OnDestroy still runs
            // the counters and the review roll.
            if (ShelfPoint == null)
                Destroy(this.gameObject);
        }
        
        private void LateUpdate()
        {
            LookAt();
        }
        
        private void OnDestroy()
        {
            GameManager.Instance.ShopVisitorsAll++;
            BuyersController.Instance.AmountOfBuyers--;
            PostReview();
        }

        /// <summary>
        /// Rolls twice. goodsProb is 0–99 and values up to 55 return early, so 44 in 100 buyers go
        /// on. prob is 0–299 and picks the topic: 0–100 judges dirt (first argument 0 at three or
        /// more dirt spots), 101–200 judges the lights through CheckLight, and the rest judges the
        /// teller's SpeedValue (0 above 15). The teller topic is skipped when a CashboxController
        /// is set or there is no teller. Example: prob 150 with CheckLight false posts
        /// AddNewReview(0, 5).
        /// </summary>
        private void PostReview()
        {
            var goodsProb = Random.Range(0, 100);
            
            if (goodsProb <= 55)
                return;
            
            var prob = Random.Range(0, 300);
            if (prob <= 100)
            {
                if (MessController.Instance.AmountOfDirty >= 3)
                    ReviewerApp.Instance.AddNewReview(0, Random.Range(0, 4));
                else
                    ReviewerApp.Instance.AddNewReview(1, Random.Range(0, 4));

                return;
            }

            if (prob <= 200)
            {
                if (!GameManager.Instance.CheckLight())
                    ReviewerApp.Instance.AddNewReview(0, Random.Range(5, 6));
                else
                    ReviewerApp.Instance.AddNewReview(1, Random.Range(5, 6));
                
                return;
            }
            
            if (prob <= 300)
            {
                if (GameManager.Instance.CashboxController)
                    return;

                if (GameManager.Instance.CashboxTeller == null)
                    return;
                
                if (GameManager.Instance.CashboxTeller.SpeedValue > 15f)
                    ReviewerApp.Instance.AddNewReview(0, Random.Range(7, 9));
                else
                    ReviewerApp.Instance.AddNewReview(1, Random.Range(7, 9));
                
                return;
            }
            
            Debug.Log($"Post Review: {goodsProb} | {prob}");
        }

        public void SpawnDirty()
        {
            MessController.Instance.SpawnDirt(this.transform);
        }

        /// <summary>
        /// Rolls only inside the shop, and at most once per buyer because the flag is set whatever
        /// the roll gives. Random.Range(0, 100) gives 0–99, and 20 or more spawns dirt, an 80 in
        /// 100 chance.
        /// </summary>
        private void SpawnDirtyProbability()
        {
            if (_isDirtySpawned)
                return;
            
            if (BuyerZone != SoundZone.Shop)
                return;
            
            var prob = Random.Range(0, 100);
            
            if (prob >= 20 && BuyerZone == SoundZone.Shop)
                SpawnDirty();

            _isDirtySpawned = true;
        }
        
        public void PlaySomeSounds()
        {
            // The voice plays on the AudioSource of the first child, so the buyer object needs one
            // there.
            var audioSource = transform.GetChild(0).GetComponent<AudioSource>();
            
            AudioController.Instance.PlayAudioOneShot(audioSource, GetRandomSound());
        }

        private string GetRandomSound()
        {
            if (this.BuyerType == BuyerType.Male)
            {
                return maleHmmSounds[UnityEngine.Random.Range(0, maleHmmSounds.Length)];
            }
            else
            {
                return femaleHmmSounds[UnityEngine.Random.Range(0, femaleHmmSounds.Length)];
            }
        }

        #region Buying Process
        
            /// <summary>
            /// Takes the cheapest items from the shelf of ShelfPoint until GoodOfPurchase reaches
            /// curAmountOfItems, adding each SellPrice to AmountOfPurchase. For example, starting
            /// at 0 and taking one item that sells for 12 leaves AmountOfPurchase at 12. The shelf
            /// point is then removed from this buyer's list, whether or not anything was taken.
            /// </summary>
            public void StartBuyingProcess()
            {
                _shelfController = ShelfPoint.GetComponentInParent<ShelfController>();

                if (_shelfController.ShelfItems.Count > 0)
                {
                    var curAmountOfItems = 1;
                    
                    if (_shelfController.ShelfItems.Count > 4)
                    {
                        curAmountOfItems = Random.Range(1, 3);
                    }

                    Debug.Log("Amount of items: " + curAmountOfItems);
                    Debug.Log("Buying process started");
                    
                    do
                    {
                        _shelfController.TakeCheapestItem(out var item);
                        GoodOfPurchase.Add(item);

                        // The cast throws InvalidCastException if the shelf hands back an Item
                        // that is not a GoodsItem.
                        var goodsItem = (GoodsItem)item;

                        AmountOfPurchase += goodsItem.SellPrice;
                    }
                    while (GoodOfPurchase.Count < curAmountOfItems);
                }

                shelfPoints.Remove(ShelfPoint.GetComponent<BuyerPoint>());
            }

            public void GetCashboxWaitTime()
            {
                // Requires GameManager.CashboxTeller to be set.
                CashboxWaitTime = GameManager.Instance.CashboxTeller.SpeedValue;
            }
            
            public void StartPayingProcess()
            {
                CashboxPoint.GetComponentInParent<CashboxController>();

                GameManager.Instance.CashboxMoney += AmountOfPurchase;
                UIController.Instance.ShowMoneyNotification(AmountOfPurchase);
                
                Debug.Log("Paying process started");
            }

            /// <summary>
            /// Charges one roll of VendingMachineValue, not AmountOfPurchase, and uses up one bottle.
            /// With no bottles left it returns before adding money or playing the sound.
            /// </summary>
            public void VendingMachineBuying()
            {
                if (VendingMachineHook.Instance.CurAmountOfBottles <= 0)
                    return;

                CashboxPoint.GetComponentInParent<CashboxController>();
                int vendingMachineValue = VendingMachineValue;
                GameManager.Instance.CashboxMoney += vendingMachineValue;
                UIController.Instance.ShowMoneyNotification(vendingMachineValue);
                
                VendingMachineHook.Instance.PlaySFX();
                VendingMachineHook.Instance.CurAmountOfBottles--;
                
                Debug.Log("Vending Machine - Paying process started");
            }
        
        #endregion

        private void LookAt()
        {
        }

        /// <summary>
        /// With no shelves left it only sets IsMoveToExit and leaves ShelfPoint unchanged.
        /// Otherwise it picks uniformly among the remaining points.
        /// </summary>
        public void ChooseAnotherShelf()
        {
            if (shelfPoints.Count <= 0)
            {
                IsMoveToExit = true;
                return;
            }

            ShelfPoint = shelfPoints[UnityEngine.Random.Range(0, shelfPoints.Count)].gameObject;
        }

        public void ShowBox()
        {
            BoxObject.SetActive(true);
        }
        #endregion
    }
}
