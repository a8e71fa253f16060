using Game.Data;
using UnityEngine;

namespace Game
{
    public class NotificationController : MonoBehaviour
    {
        public static NotificationController Instance;

        [SerializeField] private NotificationsData notificationsData;
        
        [Space(20f)]
        [SerializeField] private Transform notificationParent;
        [SerializeField] private GameObject notificationPrefab;

        private void Awake()
        {
            Instance = this;
        }

        public void ShowNotification(string notKey, float timeToShow = 15f)
        {
            var not = GetNotification(notKey);
            
            var notificationGO = Instantiate(notificationPrefab, notificationParent, false);

            notificationGO.GetComponent<NotificationCard>().NotificationTextLocKey = not.NotificationLocKey;
            notificationGO.GetComponent<NotificationCard>().NotificationImage.sprite = not.NotificationSprite;
            notificationGO.GetComponent<NotificationCard>().TimeToShow = timeToShow;
        }

        private NotificationDataHelper GetNotification(string notKey)
        {
            foreach (var item in notificationsData.NotificationsDataList)
            {
                if(item.NotificationLocKey == notKey)
                    return item;
            }
            
            return null;
        }
        
        
    }
}
