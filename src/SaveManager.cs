/*
 * Writes and reads the game's save with Easy Save 3 across several files. General state and
 * counters go to GameData.json, scene objects carrying SaveMe to Objects.json, box contents to
 * Boxes.json and active bills to Bills.json. SaveGame deletes the old files first, then writes
 * everything and records the save time read back from disk. LoadGame restores objects before
 * general data, and LoadGameData pushes values into GameManager and other singletons. It then
 * calls their refresh methods so the scene and UI reflect the loaded state. Inventory slots and
 * the teller ID are written only when present and read back only after a KeyExists check.
 */
using System;
using System.Collections.Generic;
using Game.Data.Task;
using Sirenix.Utilities;
using UnityEngine;

namespace Game
{
    public static class SaveManager
    {
        public const string SettingsFile = "Settings.json";
        public const string ShopNameFile = "ShopNameData.json";
        public const string GameDataFile = "GameData.json";
        public const string ObjectsFileName = "Objects.json";
        public const string DeletableFileName = "Deletable.json";
        public const string BillsFileName = "Bills.json";
        public const string BoxesFileName = "Boxes.json";
        public const string SteamAchievementsName = "SteamAchievements.json";
        public const string AutoSaveFolder = "AutoSave/";

        public static bool IsAutoSave;

        #region Save Game Functions

        public static void SaveGame()
        {
            // Deleting first means keys written only under a condition (inventory slots, TellerID,
            // VendingMachine, individual bills) cannot linger from an earlier save.
            DeleteSaveGame();
            SaveGameData();
            SaveObjectsData();
            SaveBoxesData();
            // GetSaveTime reads back the SaveTime key that SaveGameData has just written, so the
            // in-game time label matches the file.
            GameManager.Instance.GameSavedTime = GetSaveTime();
            Debug.Log($"► Game Saved ({ GetSaveTime()}) Successfully!");
        }

        #endregion

        #region Load Game Functions

        /// <summary>
        /// Loads Objects.json and then GameData.json; several GameData keys are read without a
        /// default, so a GameData file written by SaveGameData must exist.
        /// </summary>
        public static void LoadGame()
        {
            LoadObjectsData();
            LoadGameData();
            Debug.Log($"► Game Loaded ({ GetSaveTime()}) Successfully!");
        }

        #endregion

        /// <summary>
        /// Removes the three files that SaveGame rewrites in full; Boxes.json is cleared by
        /// SaveBoxesData itself and Deletable.json only by DeleteDeletableFile.
        /// </summary>
        public static void DeleteSaveGame()
        {
            ES3.DeleteFile(GameDataFile);
            ES3.DeleteFile(ObjectsFileName);
            ES3.DeleteFile(BillsFileName);
        }

        public static void DeleteDeletableFile()
        {
            if (ES3.FileExists(DeletableFileName)) ES3.DeleteFile(DeletableFileName);
        }


        #region Save Functions

        private static void SaveObjectsData()
        {
            if (ES3.FileExists(ObjectsFileName)) ES3.DeleteFile(ObjectsFileName);

            var saveableObjects = new List<GameObject>();

            // FindObjectsOfType returns only active objects, so inactive objects carrying SaveMe
            // are not saved.
            foreach (var saveMe in UnityEngine.Object.FindObjectsOfType<SaveMe>()) saveableObjects.Add(saveMe.gameObject);

            // Keys join the object name with its list index, e.g. two objects named Crate become
            // Crate_0 and Crate_1, so equal names do not collide; the index follows the order
            // FindObjectsOfType returned.
            for (var i = 0; i < saveableObjects.Count; i++)
            {
                var saveableObject = saveableObjects[i];
                ES3.Save(
                    $"{saveableObject.name}_{i}",
                    saveableObject,
                    ObjectsFileName);
            }
        }

        private static void SaveBoxesData()
        {
            if (ES3.FileExists(BoxesFileName)) ES3.DeleteFile(BoxesFileName);
            List<GameObject> boxes = new List<GameObject>();
            foreach (var boxHook in UnityEngine.Object.FindObjectsOfType<BoxHook>())
            {
                // Boxes flagged DoNotSave are left out of the file.
                if (!boxHook.DoNotSave) boxes.Add(boxHook.gameObject);
            }

            foreach (var box in boxes)
            {
                // The key is the object name directly followed by its ES3Prefab id, and only
                // ItemInBox is stored, not the box object itself; every saved box must carry an
                // ES3Prefab component. Two boxes with the same name and prefab id write the same
                // key, and the later one replaces the earlier.
                ES3.Save(
                    $"{box.name}{box.GetComponent<ES3Internal.ES3Prefab>().prefabId}",
                    box.GetComponent<BoxHook>().ItemInBox,
                    BoxesFileName);
            }
        }

        private static void LoadObjectsData()
        {
            // Every key in Objects.json holds one GameObject; the value returned by Load is
            // discarded and only the restoring done by loading is relied on.
            var es3File = new ES3File(ObjectsFileName);

            foreach (var key in es3File.GetKeys())
            {
                es3File.Load<GameObject>(key);
            }
        }

        /// <summary>
        /// Every value goes to GameData.json except active bills, which go to Bills.json with one
        /// key per bill.
        /// </summary>
        private static void SaveGameData()
        {
            // SaveTime holds the string from SetSaveTime: two-digit year, month and day, then
            // 24-hour time.
            ES3.Save("SaveTime", SetSaveTime(), GameDataFile);
            ES3.Save("GameVersion", Application.version, GameDataFile);
            ES3.Save("Day", GameManager.Instance.Day, GameDataFile);
            ES3.Save("Time-Hour", GameManager.Instance.TODSky.Cycle.Hour, GameDataFile);
            ES3.Save("Time-Minutes", GameManager.Instance.TODSky.Cycle.Minute, GameDataFile);

            ES3.Save("Money", GameManager.Instance.Money, GameDataFile);
            ES3.Save("HungerValue", GameManager.Instance.HungerValue, GameDataFile);
            ES3.Save("WaterValue", GameManager.Instance.WaterValue, GameDataFile);

            ES3.Save("AdditionalAreaLeft", GameManager.Instance.AdditionalAreaLeft, GameDataFile);
            ES3.Save("AdditionalAreaRight", GameManager.Instance.AdditionalAreaRight, GameDataFile);

            ES3.Save("CCTV", GameManager.Instance.CCTV, GameDataFile);
            ES3.Save("Turnstile", GameManager.Instance.Turnstile, GameDataFile);

            ES3.Save("MarkupLevelFirst", GameManager.Instance.MarkupLevelFirst, GameDataFile);
            ES3.Save("MarkupLevelTwo", GameManager.Instance.MarkupLevelTwo, GameDataFile);
            ES3.Save("MarkupLevelThree", GameManager.Instance.MarkupLevelThree, GameDataFile);
            ES3.Save("MarkupLevelFour", GameManager.Instance.MarkupLevelFour, GameDataFile);

            ES3.Save("BarkerWorker", GameManager.Instance.BarkerWorker, GameDataFile);
            // The bottle count is saved only when the vending machine singleton exists in the
            // scene.
            if (VendingMachineHook.Instance != null) ES3.Save("VendingMachine", VendingMachineHook.Instance.CurAmountOfBottles, GameDataFile);

            #region Inventory

            // Each inventory slot is saved only when it holds an item, so an empty slot leaves no
            // key behind.
            if (InventoryController.Instance.InventorySlotFirst.InventoryItem != null)
                ES3.Save(
                    "InventorySlot1",
                    InventoryController.Instance.InventorySlotFirst.InventoryItem,
                    GameDataFile);
            if (InventoryController.Instance.InventorySlotSecond.InventoryItem != null)
                ES3.Save(
                    "InventorySlot2",
                    InventoryController.Instance.InventorySlotSecond.InventoryItem,
                    GameDataFile);
            if (InventoryController.Instance.InventorySlotThird.InventoryItem != null)
                ES3.Save(
                    "InventorySlot3",
                    InventoryController.Instance.InventorySlotThird.InventoryItem,
                    GameDataFile);

            #endregion

            // The teller is stored by its unique ID; LoadGameData passes that ID back to
            // GameManager.GetTellerById.
            if (GameManager.Instance.CashboxTeller != null)
                ES3.Save("TellerID", GameManager.Instance.CashboxTeller.TellerUniqID, GameDataFile);

            ES3.Save("IsFirstStart", GameManager.Instance.IsFirstStart, GameDataFile);
            ES3.Save("IsElectricBoxRepaired", GameManager.Instance.IsElectricBoxRepaired, GameDataFile);
            ES3.Save("IsCashboxRepaired", GameManager.Instance.IsCashboxRepaired, GameDataFile);

            // Each active bill is keyed BillType_InvoiceID, e.g. type X with InvoiceID 7 gives
            // X_7; IsNullOrEmpty skips both a null and an empty list.
            if (!GameManager.Instance.BillsApp.ActiveBillsList.IsNullOrEmpty())
                foreach (var item in GameManager.Instance.BillsApp.ActiveBillsList)
                    ES3.Save($"{item.Bill.BillType.ToString()}_{item.Bill.InvoiceID}", item.Bill, BillsFileName);

            ES3.Save("ShopRating", GameManager.Instance.ReviewerSystemData.ShopRating, GameDataFile);
            ES3.Save("BillsAnnotation", GameManager.Instance.BillsApp.IsNeedToBeShow, GameDataFile);
            ES3.Save("DaysBeforeBills", GameManager.Instance.DaysBeforeBills, GameDataFile);

            //Пробую сохранить данные о заданиях
            ES3.Save("Tasks", TasksController.Instance.TasksData.TasksList, GameDataFile);

            // The orders list and the last order ID are saved together; loading reads the ID only
            // when the orders key exists.
            ES3.Save("Goods-Orders", GoodsAppOrders.Instance.OrdersList, GameDataFile);
            ES3.Save("Goods-Orders-Value", GoodsAppCart.Instance.LastOrderID, GameDataFile);

            ES3.Save("CashboxMoney", GameManager.Instance.CashboxMoney, GameDataFile);
            ES3.Save("ShopIncomeDay", GameManager.Instance.ShopIncomeDay, GameDataFile);
            ES3.Save("ShopIncome3Days", GameManager.Instance.ShopIncome3Days, GameDataFile);
            ES3.Save("ShopIncomeAll", GameManager.Instance.ShopIncomeAll, GameDataFile);
            ES3.Save("ShopVisitorsDay", GameManager.Instance.ShopVisitorsDay, GameDataFile);
            ES3.Save("ShopVisitorsAll", GameManager.Instance.ShopVisitorsAll, GameDataFile);
            ES3.Save("ChestsAppWins", GameManager.Instance.ChestsAppWins, GameDataFile);
            ES3.Save("ChestsAppLoses", GameManager.Instance.ChestsAppLoses, GameDataFile);

            // Wall colour IDs per room; loading falls back to 2 for the warehouse and 1 for the
            // other rooms.
            ES3.Save("WarehouseWallID", PaintController.Instance.WarehouseWallID, GameDataFile);
            ES3.Save("MainRoomWallID", PaintController.Instance.MainRoomWallID, GameDataFile);
            ES3.Save("LeftRoomWallID", PaintController.Instance.LeftRoomWallID, GameDataFile);
            ES3.Save("RightRoomWallID", PaintController.Instance.RightRoomWallID, GameDataFile);
        }

        #endregion

        #region Load Functions

        /// <summary>
        /// Keys loaded without a default (SaveTime, Day, Time-Hour, Time-Minutes, Money,
        /// HungerValue, WaterValue) make ES3 throw if absent; the rest either pass a default or are
        /// guarded by KeyExists.
        /// </summary>
        private static void LoadGameData()
        {
            GameManager.Instance.GameSavedTime = ES3.Load<string>("SaveTime", GameDataFile);
            GameManager.Instance.Day = ES3.Load<int>("Day", GameDataFile);
            // The one saved Day value feeds both the game counter and the sky cycle, so the two
            // agree after loading.
            GameManager.Instance.TODSky.Cycle.Day = ES3.Load<int>("Day", GameDataFile);
            GameManager.Instance.TODSky.Cycle.Hour = ES3.Load<float>("Time-Hour", GameDataFile);
            GameManager.Instance.TODSky.Cycle.Minute = ES3.Load<float>("Time-Minutes", GameDataFile);

            GameManager.Instance.Money = ES3.Load<long>("Money", GameDataFile);
            GameManager.Instance.HungerValue = ES3.Load<float>("HungerValue", GameDataFile);
            GameManager.Instance.WaterValue = ES3.Load<float>("WaterValue", GameDataFile);

            // Area, security, markup and worker flags default to false when absent, except
            // MarkupLevelFirst, which defaults to true.
            GameManager.Instance.AdditionalAreaLeft = ES3.Load<bool>("AdditionalAreaLeft", GameDataFile, false);
            GameManager.Instance.AdditionalAreaRight = ES3.Load<bool>("AdditionalAreaRight", GameDataFile, false);

            GameManager.Instance.CCTV = ES3.Load<bool>("CCTV", GameDataFile, false);
            GameManager.Instance.Turnstile = ES3.Load<bool>("Turnstile", GameDataFile, false);

            GameManager.Instance.MarkupLevelFirst = ES3.Load<bool>("MarkupLevelFirst", GameDataFile, true);
            GameManager.Instance.MarkupLevelTwo = ES3.Load<bool>("MarkupLevelTwo", GameDataFile, false);
            GameManager.Instance.MarkupLevelThree = ES3.Load<bool>("MarkupLevelThree", GameDataFile, false);
            GameManager.Instance.MarkupLevelFour = ES3.Load<bool>("MarkupLevelFour", GameDataFile, false);

            GameManager.Instance.BarkerWorker = ES3.Load<bool>("BarkerWorker", GameDataFile, false);

            // Runs after all upgrade flags above are assigned, so it works from the loaded values.
            UpgradesController.Instance.EnableUpgrades();

            if (ES3.KeyExists("TellerID", GameDataFile))
                GameManager.Instance.GetTellerById(ES3.Load<int>("TellerID", GameDataFile));

            // The flag is loaded before LoadFromSave reruns, so the welcome popup reopens only if
            // the saved flag is still true.
            if (ES3.KeyExists("IsFirstStart", GameDataFile))
            {
                GameManager.Instance.IsFirstStart = ES3.Load<bool>("IsFirstStart", GameDataFile, true);
                InfoPopupController.Instance.LoadFromSave();
            }

            // Each repair flag is applied first, then the matching hook, if present in the scene,
            // refreshes itself from it.
            if (ES3.KeyExists("IsElectricBoxRepaired", GameDataFile))
            {
                GameManager.Instance.IsElectricBoxRepaired =
                    ES3.Load<bool>("IsElectricBoxRepaired", GameDataFile, false);
                if (ElectricBoxHook.Instance != null)
                    ElectricBoxHook.Instance.LoadFromSave();
            }

            if (ES3.KeyExists("IsCashboxRepaired", GameDataFile))
            {
                GameManager.Instance.IsCashboxRepaired = ES3.Load<bool>("IsCashboxRepaired", GameDataFile, false);
                if (CashboxRepairHook.Instance != null)
                    CashboxRepairHook.Instance.LoadFromSave();
            }

            // Defaults when missing: the bills annotation is shown and 3 days remain before bills.
            GameManager.Instance.BillsApp.IsNeedToBeShow = ES3.Load<bool>("BillsAnnotation", GameDataFile, true);
            GameManager.Instance.DaysBeforeBills = ES3.Load<int>("DaysBeforeBills", GameDataFile, 3);

            // Инвентарь, состоящий из 3 слотов

            if (ES3.KeyExists("InventorySlot1", GameDataFile))
                InventoryController.Instance.TryAddItem(ES3.Load<ItemsManager.Item>("InventorySlot1",
                    GameDataFile));
            // The slot number is not passed on; saved items are re-added through TryAddItem in the
            // order 1, 2, 3.
            if (ES3.KeyExists("InventorySlot2", GameDataFile))
                InventoryController.Instance.TryAddItem(ES3.Load<ItemsManager.Item>("InventorySlot2",
                    GameDataFile));
            if (ES3.KeyExists("InventorySlot3", GameDataFile))
                InventoryController.Instance.TryAddItem(ES3.Load<ItemsManager.Item>("InventorySlot3",
                    GameDataFile));

            // Every key in Bills.json is one bill, and each is loaded and handed to BillsApp.
            if (ES3.FileExists(BillsFileName))
            {
                ES3File es3File = new ES3File(BillsFileName);
                foreach (var item in es3File.GetKeys())
                    BillsApp.Instance.LoadBillFromSave(ES3.Load<BillStruct>(item, BillsFileName));
            }

            if (ES3.KeyExists("Goods-Orders", GameDataFile))
            {
                // The last order ID defaults to 1 when missing, and LoadOrdersFromSave runs only
                // after both values are set.
                GoodsAppOrders.Instance.OrdersList = ES3.Load<List<Order>>("Goods-Orders", GameDataFile);
                GoodsAppCart.Instance.LastOrderID = ES3.Load<int>("Goods-Orders-Value", GameDataFile, 1);
                GoodsAppOrders.Instance.LoadOrdersFromSave();
            }
            else Debug.LogWarning($"[SaveManager]: Key: [Goods-Orders] not found!");

            if (ES3.KeyExists("Tasks", GameDataFile))
            {
                // The saved list replaces the task list wholesale, then GetNextTask shows the
                // first task not yet completed.
                TasksController.Instance.TasksData.TasksList = ES3.Load<List<TaskData>>("Tasks", GameDataFile);
                TasksController.Instance.GetNextTask();
            }
            else Debug.LogWarning($"[SaveManager]: Key: [Tasks] not found!");

            // Shop rating defaults to 0.05 and all the income, visitor and chest counters to 0
            // when absent.
            GameManager.Instance.ReviewerSystemData.ShopRating = ES3.Load<float>("ShopRating", GameDataFile, 0.05f);
            GameManager.Instance.CashboxMoney = ES3.Load<int>("CashboxMoney", GameDataFile, 0);
            GameManager.Instance.ShopIncomeDay = ES3.Load<int>("ShopIncomeDay", GameDataFile, 0);
            GameManager.Instance.ShopIncome3Days = ES3.Load<int>("ShopIncome3Days", GameDataFile, 0);
            GameManager.Instance.ShopIncomeAll = ES3.Load<int>("ShopIncomeAll", GameDataFile, 0);
            GameManager.Instance.ShopVisitorsDay = ES3.Load<int>("ShopVisitorsDay", GameDataFile, 0);
            GameManager.Instance.ShopVisitorsAll = ES3.Load<int>("ShopVisitorsAll", GameDataFile, 0);
            GameManager.Instance.ChestsAppWins = ES3.Load<int>("ChestsAppWins", GameDataFile, 0);
            GameManager.Instance.ChestsAppLoses = ES3.Load<int>("ChestsAppLoses", GameDataFile, 0);

            // All four wall IDs are set before UpdateColors applies them.
            PaintController.Instance.WarehouseWallID = ES3.Load<int>("WarehouseWallID", GameDataFile, 2);
            PaintController.Instance.MainRoomWallID = ES3.Load<int>("MainRoomWallID", GameDataFile, 1);
            PaintController.Instance.LeftRoomWallID = ES3.Load<int>("LeftRoomWallID", GameDataFile, 1);
            PaintController.Instance.RightRoomWallID = ES3.Load<int>("RightRoomWallID", GameDataFile, 1);
            PaintController.Instance.UpdateColors();
        }

        #endregion

        #region Time functions

        /// <summary>
        /// Returns a fixed message when no GameData file exists, otherwise the stored SaveTime
        /// string; a file without that key makes the load throw.
        /// </summary>
        public static string GetSaveTime()
        {
            if (!ES3.FileExists(GameDataFile)) return "Game not saved!";
            return ES3.Load<string>("SaveTime", GameDataFile);
        }

        private static string SetSaveTime()
        {
            return DateTime.Now.ToString("yy.MM.dd - HH:mm:ss");
        }

        #endregion
    }
}
