/*
 * Manages a three-slot inventory: selecting a slot by scroll wheel or number keys, adding and
 * removing items, and acting on the held item by eating, placing or throwing it. Update runs
 * ScrollSlots first, which sets _curSelectedSlot from ScrollID and colours the borders, then
 * UseActiveSlot, which shows tooltips and runs ThrowSystem for throwable items. Pickups call
 * CanAddMoreItems and then TryAddItem, and two console commands list items and give them by name.
 * Throwing shares meter state with the ThrowValueIncreaser coroutine.
 */
using System;
using System.Collections;
using DG.Tweening;
using QFSW.QC;
using UnityEngine;
using UnityEngine.UI;


namespace Game
{
    public class InventoryController : MonoBehaviour
    {
        #region EXPOSED_FIELDS

        public static InventoryController Instance;

        /// <summary>
        /// Selected slot number, kept in 1 to 3 by ScrollSlots; Start sets it to 2 so the middle
        /// slot is selected first.
        /// </summary>
        public int ScrollID;
        
        [Space]
        [SerializeField] private Color32 selectedSlotBorderColor;
        [SerializeField] private Color32 deselectedSlotBorderColor;

        #endregion

        #region SERIALIZED_FIELDS

        /// <summary>
        /// Each slot's Image fields must be assigned, since ScrollSlots and InitSlotImage write to
        /// them without checks.
        /// </summary>
        public InventorySlot InventorySlotFirst;
        public InventorySlot InventorySlotSecond;
        public InventorySlot InventorySlotThird;

        [Space]
        public Transform ThrowPosition;
        public float ThrowPowerSpeed = 1f;

        #endregion

        private InventorySlot _curSelectedSlot;
        private InventorySlot[] _inventorySlots;
        
        private float _elapsedTime = 0f;
        private float _buttonPressedTime;
        /// <summary>
        /// Seconds of holding needed for a full throw; it caps both the meter and the throw power.
        /// </summary>
        private float _maxButtonPressedTime = 5f;
        
        private float _percentage;
        private float _curPercentage;
        /// <summary>
        /// True from the moment the meter coroutine starts until the throw is released, so a
        /// finished coroutine is not restarted while the key stays held.
        /// </summary>
        private bool _sliderIncreaserWorking;

        private void Awake() => Instance = this;

        private void Start()
        {
            ScrollID = 2;
            
            // Selection is set before _inventorySlots is built, so _curSelectedSlot is ready on
            // the first frame.
            ScrollSlots();
            _inventorySlots = new[] { InventorySlotFirst, InventorySlotSecond, InventorySlotThird };
        }

        private void Update()
        {
            // Order matters: ScrollSlots reselects a slot every frame, which also restores
            // _curSelectedSlot after ThrowSystem clears it.
            ScrollSlots();
            UseActiveSlot();
        }

        /// <summary>
        /// Prefers the selected slot; otherwise fills the first empty slot in order first, second,
        /// third. With all three full the item is dropped silently, so callers check
        /// CanAddMoreItems first.
        /// </summary>
        public void TryAddItem(ItemsManager.Item item)
        {
            if (_curSelectedSlot.InventoryItem == null)
            {
                _curSelectedSlot.InventoryItem = item;
                InitSlotImage(_curSelectedSlot);
            }
            else
                foreach (var inventorySlot in _inventorySlots)
                {
                    if (inventorySlot.InventoryItem == null)
                    {
                        inventorySlot.InventoryItem = item;
                        InitSlotImage(inventorySlot);
                        break;
                    }
                }
        }

        /// <summary>
        /// Shows the full-inventory notification for 15 seconds as a side effect when returning
        /// false.
        /// </summary>
        public bool CanAddMoreItems()
        {
            if (InventorySlotFirst.InventoryItem != null && InventorySlotSecond.InventoryItem != null && 
                InventorySlotThird.InventoryItem != null)
            {
                NotificationController.Instance.ShowNotification("Notification02", 15f);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears only the selected slot and hides its icon; an empty slot is left untouched.
        /// </summary>
        public void RemoveItem()
        {
            if (_curSelectedSlot.InventoryItem == null) return;
            
            _curSelectedSlot.InventoryItem = null;
            _curSelectedSlot.InventoryImage.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Console command that adds the first item in ItemsData whose Name matches exactly, using
        /// the same slot rules as TryAddItem.
        /// </summary>
        [Command]
        public void GiveItem(string name)
        {
            foreach (var item in GameManager.Instance.ItemsData.Items)
            {
                if (name == item.Name)
                {
                    TryAddItem(item);
                    Debug.Log(DebugColorizer.LogHeader("give-items-list") + $" <color=#27AE60>Item '{item.Name}' added in your inventory. </color>");
                    return;
                }
            }
            Debug.Log(DebugColorizer.LogHeader("give-items-list") + $" <color=#C0392B>No items with same name founded.</color>");
        }
        
        /// <summary>
        /// Console command that returns one line per item with its name and BuyPrice, framed by
        /// header lines with the item count.
        /// </summary>
        [Command("give-items-list")]
        public string GetItemsNames()
        {
            Debug.Log($"{DebugColorizer.LogHeader("give-items-list")} Command called | Amount of items: {GameManager.Instance.ItemsData.Items.Count}");
            
            var itemsList = string.Empty;
            itemsList += $"{DebugColorizer.LogHeader("give-items-list")} Items list:\n";
            foreach (var item in GameManager.Instance.ItemsData.Items)
            {
                itemsList += $"<color=#ff9900><b>►</b></color> {item.Name} | Price: {item.BuyPrice}\n";
            }
            itemsList += $"{DebugColorizer.LogHeader("give-items-list")} Amount of items: {GameManager.Instance.ItemsData.Items.Count}";
            return itemsList;
        }
        
        /// <summary>
        /// Shows the slot's icon only when it holds an item.
        /// </summary>
        private void InitSlotImage(InventorySlot inventorySlot)
        {
            if (inventorySlot.InventoryItem == null) return;
            
            inventorySlot.InventoryImage.gameObject.SetActive(true);
            inventorySlot.InventoryImage.sprite = inventorySlot.InventoryItem.Icon;
        }

        /// <summary>
        /// While an info popup is open the selection does not change and _curSelectedSlot is not
        /// refreshed.
        /// </summary>
        private void ScrollSlots()
        {   
            if (InfoPopupController.Instance.IsPopupEnabled) return;
            
            // Scrolling up wraps 3 to 1: 3 becomes 4, the clamp keeps 4, and the check turns it
            // into 1. From 2 it simply becomes 3.
            if (Input.GetAxis("Mouse ScrollWheel") > 0f)
            {
                ScrollID++;
                ScrollID = Mathf.Clamp(ScrollID, -1, 4);
                if (ScrollID == -1) ScrollID = 1;
                if (ScrollID == 4) ScrollID = 1;
            }
            else if (Input.GetAxis("Mouse ScrollWheel") < 0f)
            {
                // Scrolling down wraps 1 to 3: 1 becomes 0, which is turned into 3; from 3 it
                // becomes 2.
                ScrollID--;
                ScrollID = Mathf.Clamp(ScrollID, -1, 4);
                if (ScrollID == 0) ScrollID = 3;
                if (ScrollID == 4) ScrollID = 1;
            }

            // Number keys override the scroll result in the same frame.
            if (Input.GetKeyDown(KeyCode.Alpha1))
                ScrollID = 1;
            if (Input.GetKeyDown(KeyCode.Alpha2))
                ScrollID = 2;
            if (Input.GetKeyDown(KeyCode.Alpha3))
                ScrollID = 3;

            switch (ScrollID)
            {
                case 1:
                    InventorySlotFirst.InventoryBorder.color = selectedSlotBorderColor;
                    InventorySlotSecond.InventoryBorder.color = deselectedSlotBorderColor;
                    InventorySlotThird.InventoryBorder.color = deselectedSlotBorderColor;
                    _curSelectedSlot = InventorySlotFirst;
                    break;
                case 2:
                    InventorySlotFirst.InventoryBorder.color = deselectedSlotBorderColor;
                    InventorySlotSecond.InventoryBorder.color = selectedSlotBorderColor;
                    InventorySlotThird.InventoryBorder.color = deselectedSlotBorderColor;
                    _curSelectedSlot = InventorySlotSecond;
                    break;
                case 3:
                    InventorySlotFirst.InventoryBorder.color = deselectedSlotBorderColor;
                    InventorySlotSecond.InventoryBorder.color = deselectedSlotBorderColor;
                    InventorySlotThird.InventoryBorder.color = selectedSlotBorderColor;
                    _curSelectedSlot = InventorySlotThird;
                    break;
            }
        }

        /// <summary>
        /// Fills the meter from 0 to 100 over _maxButtonPressedTime seconds; at 2.5 of 5 seconds it
        /// shows "50%". Format "00" pads, so 7.3 shows "07%".
        /// </summary>
        private IEnumerator ThrowValueIncreaser()
        {
            _sliderIncreaserWorking = true;
            while (_percentage < 100)
            {
                _elapsedTime += Time.deltaTime;
                _percentage = Mathf.Lerp(0, 100, _elapsedTime / _maxButtonPressedTime);

                UIController.Instance.ThrowValue.text = _percentage.ToString("00") + "%";
                yield return null;
            }
        }

        /// <summary>
        /// Holding the throw key fills the meter; releasing it spawns the item and launches it
        /// along the camera's forward direction.
        /// </summary>
        private void ThrowSystem()
        {
            if (Input.GetKeyDown(GameManager.Instance.InputData.Throw))
            {
                _buttonPressedTime = Time.time;

                UIController.Instance.ThrowValue.transform.parent.gameObject.SetActive(true);
                if (!_sliderIncreaserWorking)
                    StartCoroutine("ThrowValueIncreaser");
            }

            if (Input.GetKeyUp(GameManager.Instance.InputData.Throw))
            {
                // Power is twice the seconds held, capped at the maximum: held 1.5 seconds gives
                // 3, held 8 seconds gives 10.
                ThrowPowerSpeed = Mathf.Clamp(Time.time - _buttonPressedTime,
                    0f, _maxButtonPressedTime) * 2f;

                GameObject item;
                // A box prefab, if the item has one, is thrown instead of the item itself, and the
                // item is stored in its BoxHook.
                if (_curSelectedSlot.InventoryItem.BoxPrefab != null)
                {
                    item = Instantiate(_curSelectedSlot.InventoryItem.BoxPrefab,
                        ThrowPosition.position, Quaternion.identity);
                }
                else
                {
                    item = Instantiate(_curSelectedSlot.InventoryItem.Prefab,
                        ThrowPosition.position, Quaternion.identity);
                }
                
                if (item.GetComponent<BoxHook>())
                    item.GetComponent<BoxHook>().ItemInBox = _curSelectedSlot.InventoryItem;
                
                Debug.Log($"{_curSelectedSlot.InventoryItem}");
                // VelocityChange ignores the rigidbody's mass, so every thrown object gets the
                // same speed for the same hold time.
                item.GetComponent<Rigidbody>().AddForce(Camera.main.transform.TransformDirection(Vector3.forward) * ThrowPowerSpeed, ForceMode.VelocityChange);

                _buttonPressedTime = Time.time;
                _sliderIncreaserWorking = false;

                if (!_sliderIncreaserWorking)
                {
                    // After the throw the slot is emptied and the meter state is reset and hidden,
                    // ready for the next hold.
                    AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.ObjectPlacing");
                    StopCoroutine("ThrowValueIncreaser");
                
                    RemoveItem();
                    _elapsedTime = 0f;
                    _percentage = 0f;
                    UIController.Instance.ThrowValue.transform.parent.gameObject.SetActive(false);   
                }

                // Cleared so UseActiveSlot does nothing more this frame; ScrollSlots reselects
                // from ScrollID next frame.
                _curSelectedSlot = null;
            }
        }
        
        /// <summary>
        /// Shows tooltips for the held item and routes its keys: empty slot, consumable, or
        /// placeable and throwable item.
        /// </summary>
        private void UseActiveSlot()
        {
            if (_curSelectedSlot == null) return;
            
            if (_curSelectedSlot.InventoryItem == null)
            {
                // Switching to an empty slot cancels a build in progress and hides the placement
                // tooltips.
                if (BuildManager.Instance.buildSystem.isBuilding) BuildManager.Instance.buildSystem.CancelBuild();

                InteractionButtonController.Instance.ShowButton(InteractionButtons.Place, false);
                InteractionButtonController.Instance.ShowButton(InteractionButtons.Rotate, false);
                InteractionButtonController.Instance.ShowButton(InteractionButtons.Cancel, false);
                return;
            }
            
            // An item counts as consumable when its prefab has a ProductInteraction; UseProduct is
            // called on that prefab's component.
            if (_curSelectedSlot.InventoryItem.Prefab.GetComponent<ItemsManager.ProductInteraction>())
            {
                InteractionButtonController.Instance.ShowButton(InteractionButtons.Eat);
                if (Input.GetKeyDown(GameManager.Instance.InputData.Eat))
                {
                    _curSelectedSlot.InventoryItem.Prefab.GetComponent<ItemsManager.ProductInteraction>().UseProduct();
                    return;
                }
            }
            else
            {
                // Misc items can be thrown but get no Place tooltip.
                if (_curSelectedSlot.InventoryItem.Type != ItemType.Misc)
                    InteractionButtonController.Instance.ShowButton(InteractionButtons.Place);
                InteractionButtonController.Instance.ShowButton(InteractionButtons.Throw);   
                
                ThrowSystem();
            }
            
            if (Input.GetKeyDown(GameManager.Instance.InputData.ItemPlace))
            {
                InteractionButtonController.Instance.ShowButton(InteractionButtons.Rotate);
                InteractionButtonController.Instance.ShowButton(InteractionButtons.Cancel);
                
                // Placement is started by handing the item's PreviewPrefab to BuildManager.
                BuildManager.Instance.previewGameObject = _curSelectedSlot.InventoryItem.PreviewPrefab;
            }
        }
    }

    /// <summary>
    /// Serializable so slots can be set up in the Inspector; InventoryItem null means the slot is
    /// empty.
    /// </summary>
    [Serializable]
    public class InventorySlot
    {
        public ItemsManager.Item InventoryItem;
        public Image InventoryImage;
        public Image InventoryBorder;
    }
}
