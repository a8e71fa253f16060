/*
 * Creates notification cards from a data asset. It looks up an entry by key, instantiates the card
 * prefab under the parent and hands it the key, sprite and display time, which the card reads in
 * its Start.
 */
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

        public void ShowNotification(string notificationKey, float timeToShow = 15f)
        {
            var notification = GetNotification(notificationKey);
            
            // False keeps the prefab's local layout values under the new parent.
            var notificationGO = Instantiate(notificationPrefab, notificationParent, false);

            notificationGO.GetComponent<NotificationCard>().NotificationTextLocKey = notification.NotificationLocKey;
            notificationGO.GetComponent<NotificationCard>().NotificationImage.sprite = notification.NotificationSprite;
            notificationGO.GetComponent<NotificationCard>().TimeToShow = timeToShow;
        }

        private NotificationDataHelper GetNotification(string notificationKey)
        {
            foreach (var item in notificationsData.NotificationsDataList)
            {
                // Linear search in which the first entry with a matching key wins; no match
                // returns null.
                if(item.NotificationLocKey == notificationKey)
                    return item;
            }
            
            return null;
        }
        
        
    }
}
