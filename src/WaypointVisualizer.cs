/*
 * Editor gizmo and end-of-path trigger for a path waypoint. It draws a sphere coloured by point
 * type and a faint line to the previous sibling. When an object tagged AI enters an end point, it
 * frees the parent path, drops that object from the crowd list and destroys it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class WaypointVisualizer : MonoBehaviour
    {

        public enum POINT_TYPE
        {
            StartPoint,
            EndPoint,
            StandartPoint
        }

        public POINT_TYPE PointType = POINT_TYPE.StandartPoint;

        public bool ShowGizmos = true;

        [Space]
        public int Index;

        void OnDrawGizmos()
        {
            if (!ShowGizmos) return;
            Gizmos.color = GizmoColor(PointType);
            // With the local matrix set, the 0.25 radius sphere follows this transform's position,
            // rotation and scale.
            Gizmos.matrix = transform.localToWorldMatrix;

            Gizmos.DrawSphere(Vector3.zero, 0.25f);

            Index = transform.GetSiblingIndex();
            if (Index > 0)
            {
                Vector3 previousPos = transform.parent.GetChild(Index - 1).position;

                Gizmos.color = Color.grey;
                Debug.DrawLine(transform.position, previousPos, new Color(0.5f, 0.5f, 0.5f, 0.05f));
            }
        }

        /// <summary>
        /// Start points are green, end points red, and standard or unmatched types grey, all at
        /// alpha 0.25 by default.
        /// </summary>
        private Color GizmoColor(POINT_TYPE pointType, float alpha = 0.25f)
        {
            switch (pointType)
            {
                case POINT_TYPE.StandartPoint:
                    return new Color(0.5f, 0.5f, 0.5f, alpha);
                case POINT_TYPE.StartPoint:
                    return new Color(0, 1, 0, alpha);
                case POINT_TYPE.EndPoint:
                    return new Color(1, 0, 0, alpha);

            }
            return new Color(0.5f, 0.5f, 0.5f, alpha);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag("AI") && PointType == POINT_TYPE.EndPoint)
            {
                // The parent must carry a PathCreator; freeing it lets CrowdController spawn on
                // this path again.
                transform.parent.GetComponent<PathCreator>().IsPathAvailable = true;
                CrowdController.Instance.CurrentActiveHumans.Remove(other.gameObject);

                Destroy(other.gameObject);
            }
        }
    }
}
