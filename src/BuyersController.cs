/*
 * Spawns shoppers and thieves on two coroutine timers and gives each new visitor its route. Route
 * points register themselves through AddPoint and RemovePoint into one list per kind. Each spawn
 * takes a random spawn point, a stocked shelf point when one exists, and random exit and cashbox
 * points. Both coroutines loop only while GameManager reports the shop open, so they end once it
 * closes and must be started again to spawn more. Awake sets the static Instance, so it refers to
 * the controller that woke last.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.Utilities;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game
{
    public class BuyersController : MonoBehaviour
    {
        public static BuyersController Instance;

        //DEBUG: кол-во посетителей
        public int AmountOfBuyers;
        
        //DEBUG: время до спавна следующего покупателя
        public int TimeBeforeNextBuyer;

        /// <summary>
        /// Seconds between thief spawns. The first wait in StartAutoSpawnThief uses whatever this
        /// holds from the Inspector, and GetTimeToThief overwrites it only after that wait.
        /// </summary>
        public int TimeBeforeNextThief;

        /// <summary>
        /// Picked uniformly by GetRandomBuyerPrefab. Each prefab needs a BuyerController, or
        /// GetComponent returns null and GenerateBuyer throws when it sets the route.
        /// </summary>
        public GameObject[] BuyersPrefabs;
        /// <summary>
        /// Must carry a ThiefController, because GenerateThief sets its route right after
        /// instantiating.
        /// </summary>
        public GameObject ThiefPrefab;

        

        #region UniversalPoints

        /// <summary>
        /// Each list a spawn draws from needs at least one entry. Random.Range(0, 0) returns 0, and
        /// indexing an empty list throws.
        /// </summary>
        [Space] 

        [SerializeField] private List<BuyerPoint> spawnPoints = new List<BuyerPoint>();
        public List<BuyerPoint> shelfPoints = new List<BuyerPoint>();
        public List<BuyerPoint> vendingMachinesPoints = new List<BuyerPoint>();
        [SerializeField] private List<BuyerPoint> cashboxPoints = new List<BuyerPoint>();
        [SerializeField] private List<BuyerPoint> exitPoints = new List<BuyerPoint>();
        
        #endregion

        //Utilities
        private float _timeToSpawn;

        private GameObject GetRandomBuyerPrefab()
        {
            // The integer Random.Range leaves out its upper bound, so with 3 prefabs the index is
            // 0, 1 or 2.
            return BuyersPrefabs[Random.Range(0, BuyersPrefabs.Length)];
        }

        private BuyerPoint GenerateSpawnPoint()
        {
            return spawnPoints[Random.Range(0, spawnPoints.Count)];
        }

        public BuyerPoint GenerateShelfPoint()
        {
            return shelfPoints[Random.Range(0, shelfPoints.Count)];
        }

        public BuyerPoint GenerateVendingMachinePoint()
        {
            return vendingMachinesPoints[Random.Range(0, vendingMachinesPoints.Count)];
        }

        private BuyerPoint GenerateCashboxPoint()
        {
            return cashboxPoints[Random.Range(0, cashboxPoints.Count)];
        }

        private BuyerPoint GenerateExitPoint()
        {
            return exitPoints[Random.Range(0, exitPoints.Count)];
        }

        private float GenerateWaitTime()
        {
            // The float Random.Range includes both ends, so a buyer waits anywhere from 2.5 to 6
            // seconds.
            return Random.Range(2.5f, 6f);
        }

        //Vending Machine
        public int VendingMachineValue => Random.Range(4, 10);

        private void Awake()
        {
            Instance = this;
        }

        private void GetTimeToSpawn()
        {
            // Each loop resets the buyer interval to a fixed 60 seconds, replacing any Inspector
            // value.
            TimeBeforeNextBuyer = 60;
        }

        private void GetTimeToThief()
        {
            // Either CCTV or a turnstile stretches the thief interval to 1200 seconds. Without
            // them, a shop with more than five shelf points gets 400 seconds and a smaller one
            // gets 600, so 6 registered shelves mean a thief every 400 s.
            if (GameManager.Instance.CCTV)
            {
                TimeBeforeNextThief = 1200;
                return;
            }
            
            if (GameManager.Instance.Turnstile)
            {
                TimeBeforeNextThief = 1200;
                return;
            }
            
            if (GameManager.Instance.CCTV && GameManager.Instance.Turnstile)
            {
                TimeBeforeNextThief = 1200;
                return;
            }
            
            TimeBeforeNextThief = (shelfPoints.Count > 5) ? 400 : 600;
        }

        public IEnumerator StartAutoSpawnBuyers()
        {
            // Spawns first and then waits, so the first buyer appears as soon as the coroutine
            // starts. The open check runs again after every 60 s wait.
            while (GameManager.Instance.isShopOpened)
            {
                GetTimeToSpawn();
                GenerateBuyer();
                yield return new WaitForSeconds(TimeBeforeNextBuyer);
            }
        }

        public IEnumerator StartAutoSpawnThief()
        {
            // Waits before spawning, so the first thief comes one full interval after the start.
            // The interval for the next wait is recomputed just before each spawn.
            while (GameManager.Instance.isShopOpened)
            {
                yield return new WaitForSeconds(TimeBeforeNextThief);
                GetTimeToThief();
                GenerateThief();
            }
        }

        public bool CheckVendingMachine()
        {
            // Sirenix's IsNullOrEmpty also treats a null list as empty, so this returns false in
            // that case too.
            if (!vendingMachinesPoints.IsNullOrEmpty())
            {
                return true;
            }

            return false;
            
        }
        
        private void GenerateBuyer()
        {
            Debug.Log($"{DebugColorizer.LogHeader("Buyers Controller", true, "#ff9900")} Buyer spawned. Time to spawn next: {TimeBeforeNextBuyer} sec.");
            // Goes up by one for each spawned buyer; nothing in this class lowers it.
            AmountOfBuyers++;
            var buyer = Instantiate(GetRandomBuyerPrefab(), GenerateSpawnPoint().transform.position,
                Quaternion.identity).GetComponent<BuyerController>();
            
            buyer.ShelfPoint = ChooseShelfPoint().gameObject;
            buyer.ExitPoint = GenerateExitPoint().gameObject;
            buyer.CashboxPoint = GenerateCashboxPoint().gameObject;

            // A buyer gets a vending machine stop only when one is registered; otherwise the field
            // keeps its prefab value.
            if (!vendingMachinesPoints.IsNullOrEmpty())
            {
                buyer.VendingMachinePoint = GenerateVendingMachinePoint().gameObject;
            }

            buyer.WaitTime = GenerateWaitTime();
        }

        private void GenerateThief()
        {
            Debug.Log($"{DebugColorizer.LogHeader("Buyers Controller", true, "#ff9900")} Thief spawned. Time to spawn next: {TimeBeforeNextThief} sec.");
            // A thief gets only a shelf and an exit, never a cashbox or vending machine point.
            var thief = Instantiate(ThiefPrefab, GenerateSpawnPoint().transform.position, Quaternion.identity)
                .GetComponent<ThiefController>();

            thief.ShelfPoint = ChooseShelfPoint().gameObject;
            thief.ExitPoint = GenerateExitPoint().gameObject;
        }

        private BuyerPoint ChooseShelfPoint()
        {
            // Every shelf point needs a ShelfController reference, or the stock check throws. With
            // 4 shelf points of which 1 is stocked, that one is always chosen. When none are
            // stocked, any shelf point is used, so visitors still get a target.
            var shelfPointsNotEmpty = new List<BuyerPoint>();
            
            foreach (var shelf in shelfPoints)
            {
                if (shelf.ShelfController.IsShelfNotEmpty())
                {
                    shelfPointsNotEmpty.Add(shelf);
                }
            }
            
            if (shelfPointsNotEmpty.IsNullOrEmpty())
            {
                return GenerateShelfPoint();
            }
            return shelfPointsNotEmpty[Random.Range(0, shelfPointsNotEmpty.Count)];
        }
        
        public void AddPoint(BuyerPoint point, PointType pointType)
        {
            // Adding the same point twice lists it twice and doubles its chance of being picked. A
            // PointType with no case here is ignored.
            switch (pointType)
            {
                case PointType.Spawn:
                    spawnPoints.Add(point);
                    break;
                
                case PointType.Shelf:
                    shelfPoints.Add(point);
                    break;
                
                case PointType.Cashbox:
                    cashboxPoints.Add(point);
                    break;
                
                case PointType.Exit:
                    exitPoints.Add(point);
                    break;

                case PointType.VendingMachine:
                    vendingMachinesPoints.Add(point);
                    break;
            }
        }

        public void RemovePoint(BuyerPoint point, PointType pointType)
        {
            // List.Remove drops only the first matching entry and does nothing when the point is
            // absent.
            switch (pointType)
            {
                case PointType.Spawn:
                    spawnPoints.Remove(point);
                    break;
                
                case PointType.Shelf:
                    shelfPoints.Remove(point);
                    break;
                
                case PointType.Cashbox:
                    cashboxPoints.Remove(point);
                    break;
                
                case PointType.Exit:
                    exitPoints.Remove(point);
                    break;

                case PointType.VendingMachine:
                    vendingMachinesPoints.Remove(point);
                    break;
            }
        }
    }
}
