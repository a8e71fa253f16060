/*
 * Places delivered items as box objects, one box per item, at random points inside a box-shaped
 * zone centred on this object and parented to it. Gizmos draw the zone in faint green, stronger
 * when selected.
 */
using UnityEngine;
using Game.ItemsManager;

namespace Game
{
    public class DeliveryZoneHook : MonoBehaviour
    {
        public static DeliveryZoneHook Instance;

        public Vector3 SizeOfZone;
        private void Awake()
        {
            Instance = this;
        }

        public void InstantiateItems(Item[] items)
        {
            foreach (var item in items)
            {
                InstantiateItem(item);
            }
        }

        private void InstantiateItem(Item item)
        {
            GameObject boxPrefab = item.BoxPrefab;
            // The item is written onto the prefab's BoxHook before the prefab is instantiated.
            boxPrefab.GetComponent<BoxHook>().ItemInBox = item;
            Debug.Log(item.Name);

            // Each axis is offset within half the zone size; for example, SizeOfZone (4, 0, 2)
            // gives x in -2..2, no height change and z in -1..1.
            Vector3 posToSpawn = transform.position + new Vector3(
        Random.Range(-SizeOfZone.x / 2f, SizeOfZone.x / 2f),
        Random.Range(-SizeOfZone.y / 2f, SizeOfZone.y / 2f),
        Random.Range(-SizeOfZone.z / 2f, SizeOfZone.z / 2f));

            Instantiate(boxPrefab, posToSpawn, Quaternion.identity, transform);
        }


        private void OnDrawGizmos()
        {
            Gizmos.color = new Color(0, 1, 0, 0.05f);
            Gizmos.DrawCube(transform.position, SizeOfZone);
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = new Color(0, 1, 0, 0.25f);
            Gizmos.DrawCube(transform.position, SizeOfZone);
        }
    }
}
