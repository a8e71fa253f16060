/*
 * Asset type holding the item list; MarkSaved walks it and adds SaveMe to each item's prefab and
 * box prefab.
 */
using System.Collections.Generic;
using Game.ItemsManager;
using UnityEngine;

namespace Game.Data
{
    [CreateAssetMenu(fileName = "Items Data", menuName = "Game Data/Items Data")]
    public class ItemsData : ScriptableObject
    {
        public List<Item> Items = new List<Item>();
    }
}
