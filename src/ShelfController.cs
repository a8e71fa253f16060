/*
 * Tracks the items resting on one shelf as pairs of item data and scene object. AddItem parents an
 * arriving object under the shelf's Products Holder, freezes its physics and records it.
 * RemoveItem and the Take methods drop entries, and the Take methods also destroy the object and
 * hand back its data. After each add or remove, the shelf mesh goes on the Interact layer when
 * empty and on Default when holding anything.
 */
using System;
using System.Collections.Generic;
using Game.ItemsManager;
using UnityEngine;

namespace Game
{
    public class ShelfController : MonoBehaviour
    {
        public List<ShelfStruct> ShelfItems = new List<ShelfStruct>();
        
        [Space]
        [SerializeField] private bool isChildMesh;
        [SerializeField] private GameObject childMesh;

        private Transform _productsHolder;


        private void Awake()
        {
            // Found by child name; AddItem parents every item under it, so the child must exist
            // with exactly this name.
            _productsHolder = transform.Find("Products Holder");
        }

        public bool IsItemsNullOrEmpty()
        {
            if (ShelfItems.Count <= 0)
                return true;
            return false;
        }

        public bool IsShelfNotEmpty()
        {
            if (ShelfItems.Count > 0)
                return true;
            return false;
        }

        public void RemoveItem(GameObject itemGO)
        {
            // List.Remove matches with Equals, so this freshly built entry removes the stored one
            // only if ShelfStruct equality compares these two fields; only the first match is
            // removed, and no match leaves the list unchanged.
            ShelfItems.Remove(new ShelfStruct
            {
                ShelfItem = itemGO.GetComponent<InteractableItem>().ItemData,
                ShelfItemGO = itemGO
            });
            Debug.Log("Item removed from shelf");

            // Removing the last item makes the count 0, so the mesh moves to Interact; while any
            // item remains it stays on Default.
            if (isChildMesh)
                childMesh.layer = LayerMask.NameToLayer(IsItemsNullOrEmpty() ? "Interact" : "Default");
            else
                gameObject.layer = LayerMask.NameToLayer(IsItemsNullOrEmpty() ? "Interact" : "Default");
        }

        public void AddItem(GameObject itemGO)
        {
            itemGO.transform.parent = _productsHolder;
            itemGO.GetComponent<InteractableItem>().ShelfController = this;
            // A kinematic body is not moved by physics, so the item stays where it was placed on
            // the shelf.
            if (itemGO.GetComponent<Rigidbody>())
                itemGO.GetComponent<Rigidbody>().isKinematic = true;
            ShelfItems.Add(new ShelfStruct
            {
                ShelfItem = itemGO.GetComponent<InteractableItem>().ItemData,
                ShelfItemGO = itemGO
            });
            Debug.Log("Item added on shelf");

            if (isChildMesh)
                childMesh.layer = LayerMask.NameToLayer(IsItemsNullOrEmpty() ? "Interact" : "Default");
            else
                gameObject.layer = LayerMask.NameToLayer(IsItemsNullOrEmpty() ? "Interact" : "Default");
        }

        [Obsolete]
        public void TakeItem(int itemID, out Item item)
        {
            ShelfStruct savedItem = ShelfItems[itemID];
            item = savedItem.ShelfItem;
            Destroy(savedItem.ShelfItemGO);
            ShelfItems.Remove(new ShelfStruct { ShelfItem = savedItem.ShelfItem, ShelfItemGO = savedItem.ShelfItemGO });
        }

        public void TakeCheapestItem(out Item item)
        {
            if (ShelfItems.Count > 1)
            {
                Item cheapestItem = ShelfItems[0].ShelfItem;
                int cheapestId = 0;

                // Uses <= so ties go to the later index: buy prices 5, 3, 3 end with index 2
                // selected.
                for (int i = 0; i < ShelfItems.Count; i++)
                {
                    if (ShelfItems[i].ShelfItem.BuyPrice <= cheapestItem.BuyPrice)
                    {
                        cheapestItem = ShelfItems[i].ShelfItem;
                        cheapestId = i;
                    }
                }

                item = cheapestItem;
                ShelfStruct curItem = ShelfItems[cheapestId];
                // Destroy takes effect at the end of the frame; the out value is the item data,
                // not the object.
                Destroy(curItem.ShelfItemGO);
                ShelfItems.Remove(new ShelfStruct { ShelfItem = curItem.ShelfItem, ShelfItemGO = curItem.ShelfItemGO });
            }
            else
            {
                // With one item it is taken directly; with an empty list, ShelfItems[0] throws
                // ArgumentOutOfRangeException.
                ShelfStruct curItem = ShelfItems[0];
                item = curItem.ShelfItem;
                Destroy(curItem.ShelfItemGO);
                ShelfItems.Remove(new ShelfStruct { ShelfItem = curItem.ShelfItem, ShelfItemGO = curItem.ShelfItemGO });
            }
        }
    }
}
