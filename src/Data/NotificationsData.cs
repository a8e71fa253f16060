/*
 * Asset type listing notifications, each entry a localization key for its text and a sprite shown
 * with it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Data
{
    [CreateAssetMenu(fileName = "Notifications Data", menuName = "Game Data/Notifications Data")]
    public class NotificationsData : ScriptableObject
    {
        public List<NotificationDataHelper> NotificationsDataList = new List<NotificationDataHelper>();
    }

    [Serializable]
    public class NotificationDataHelper
    {
        public string NotificationLocKey;
        public Sprite NotificationSprite;
    }
}
