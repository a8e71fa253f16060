/*
 * Abstract ScriptableObject base for item assets, holding the icon, name, type, buy price and the
 * world, preview and box prefabs. Each subclass declares SupportedItemTypes, and IsSupportedType
 * tests membership with Linq Contains.
 */
using System.Linq;
using UnityEngine;

namespace Game.ItemsManager
{
    public abstract class Item : ScriptableObject
    {
        #region Fields
        protected const string LEFT_VERTICAL_GROUP = "Split/Left";
        /// <summary>
        /// Built from the left group, giving "Split/Left/Stats".
        /// </summary>
        protected const string STATS_BOX_GROUP = LEFT_VERTICAL_GROUP + "/Stats";
        public Sprite Icon;
        
        protected const string GENERAL_SETTINGS_VERTICAL_GROUP = "Split/Left/General Settings/Split/Right";
        public string Name;
        public ItemType Type;
        public int BuyPrice;

        public GameObject Prefab;
        public GameObject PreviewPrefab;
        public GameObject BoxPrefab;
        #endregion
        
        public abstract ItemType[] SupportedItemTypes { get; }

        private bool IsSupportedType(ItemType types)
        {
            return SupportedItemTypes.Contains(types);
        }
    }
}
