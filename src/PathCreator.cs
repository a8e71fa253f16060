/*
 * Marks a crowd path. OnValidate rebuilds Waypoints from all descendant transforms, dropping the
 * first entry, which is this object's own transform. IsPathAvailable records whether a human may
 * take the path.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class PathCreator : MonoBehaviour
    {
        private string _buttonName = "Hide Visualization";
        private bool _showGizmos = true;

        public List<Transform> Waypoints = new List<Transform>();
        private int _curWaypointsCount;
        public bool IsPathAvailable { get; set; }

        void OnValidate()
        {
            Waypoints.Clear();
            Waypoints.AddRange(transform.GetComponentsInChildren<Transform>());
            Waypoints.Remove(Waypoints[0]);
        }


    }
}
