/*
 * Room picker page of the shop painting app on the computer. Each time it is enabled, it returns
 * to the room list and unlocks the left and right room buttons only when GameManager reports those
 * extra areas, showing a blocked object otherwise. Picking a room switches to the customization
 * page, stores the room in CurRoomType and asks PaintController to refresh its cards for that
 * room.
 */
using I2.Loc;
using TMPro;
using UnityEngine;

namespace Game
{
    public class ShopPainterApp : MonoBehaviour
    {
        public enum RoomType
        {
            Warehouse, MainRoom, LeftRoom, RightRoom
        }

        /// <summary>
        /// Set in Awake to the most recent instance.
        /// </summary>
        public static ShopPainterApp Instance;
        public RoomType CurRoomType;

        [SerializeField]
        private UnityEngine.UI.Button warehouseButton;
        [SerializeField]
        private UnityEngine.UI.Button mainRoomButton;
        [SerializeField]
        private UnityEngine.UI.Button leftRoomButton;
        [SerializeField]
        private UnityEngine.UI.Button rightRoomButton;
        [SerializeField]
        private GameObject blockedLeftRoom;
        [SerializeField]
        private GameObject blockedRightRoom;
        [SerializeField]
        private UnityEngine.UI.Button backButton;

        [SerializeField]
        private GameObject layoutContent;
        [SerializeField]
        private GameObject layoutCustomizationContent;

        [SerializeField]
        private TextMeshProUGUI roomHeaderText;

        private void Awake()
        {
            Instance = this;
        }

        private void OnEnable()
        {
            // Enabling always starts on the room list, whatever page was open when the app was
            // last closed.
            layoutContent.SetActive(true);
            layoutCustomizationContent.SetActive(false);

            if (GameManager.Instance.AdditionalAreaLeft)
            {
                // Disabling the Button component stops it from handling clicks, so a locked room
                // cannot be opened.
                leftRoomButton.enabled = true;
                blockedLeftRoom.SetActive(false);
            }
            else
            {
                leftRoomButton.enabled = false;
                blockedLeftRoom.SetActive(true);
            }

            if (GameManager.Instance.AdditionalAreaRight)
            {
                rightRoomButton.enabled = true;
                blockedRightRoom.SetActive(false);
            }
            else
            {
                rightRoomButton.enabled = false;
                blockedRightRoom.SetActive(true);
            }
        }

        private void Start()
        {
            // Each lambda passes a fixed RoomType, so one handler serves all four buttons.
            warehouseButton.onClick.AddListener(() => OpenCustomizationPage(RoomType.Warehouse));
            mainRoomButton.onClick.AddListener(() => OpenCustomizationPage(RoomType.MainRoom));
            leftRoomButton.onClick.AddListener(() => OpenCustomizationPage(RoomType.LeftRoom));
            rightRoomButton.onClick.AddListener(() => OpenCustomizationPage(RoomType.RightRoom));

            // Back only swaps the pages back; CurRoomType keeps the last chosen room.
            backButton.onClick.AddListener(Back);
        }

        private void Back()
        {
            ComputerController.Instance.PlaySFX("SFX.ButtonClick1");
            layoutContent.SetActive(true);
            layoutCustomizationContent.SetActive(false);
        }

        private void OpenCustomizationPage(RoomType roomType)
        {
            ComputerController.Instance.PlaySFX("SFX.ButtonClick1");
            layoutContent.SetActive(false);
            layoutCustomizationContent.SetActive(true);

            switch (roomType)
            {
                case RoomType.Warehouse:
                    CurRoomType = RoomType.Warehouse;
                    // The header joins a translated prefix with an untranslated English room
                    // label: the translation of ShopPainterApp/Room followed by ": Main" for the
                    // main room.
                    roomHeaderText.text = LocalizationManager.GetTranslation("ShopPainterApp/Room") + ": " + "Warehouse";
                    break;
                case RoomType.MainRoom:
                    CurRoomType = RoomType.MainRoom;
                    roomHeaderText.text = LocalizationManager.GetTranslation("ShopPainterApp/Room") + ": " + "Main";
                    break;
                case RoomType.LeftRoom:
                    CurRoomType = RoomType.LeftRoom;
                    roomHeaderText.text = LocalizationManager.GetTranslation("ShopPainterApp/Room") + ": " + "Left";
                    break;
                case RoomType.RightRoom:
                    CurRoomType = RoomType.RightRoom;
                    roomHeaderText.text = LocalizationManager.GetTranslation("ShopPainterApp/Room") + ": " + "Right";
                    break;
            }

            // Runs after CurRoomType is set, so the cards are built for the room just chosen.
            PaintController.Instance.UpdateCards(CurRoomType);
        }
    }
}
