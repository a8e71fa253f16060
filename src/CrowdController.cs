/*
 * Spawns crowd humans along PathCreator paths, at most one per free path. A coroutine runs for the
 * object's lifetime and, every TimeToSpawnHumans seconds, tries to fill each free path. A spawned
 * human gets its path's children as NodeCanvas waypoints, and the path stays taken until the human
 * reaches an end point or DeleteAllHumans runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class CrowdController : MonoBehaviour
    {
        public static CrowdController Instance;

        public List<PathCreator> PathsList = new List<PathCreator>();
        public List<GameObject> HumanPrefabs = new List<GameObject>();
        public List<GameObject> CurrentActiveHumans = new List<GameObject>();

        [Space]
        public float TimeToSpawnHumans = 35f;

        private bool _showGizmos = true;
        private string _buttonName = "Hide Visualization";
        private int _curPathsCount;
        private bool _isActive;

        public void SetPathsAvailable()
        {
            foreach (var path in PathsList)
            {
                path.IsPathAvailable = true;
            }
        }

        public void CreateHuman()
        {
            // Each call takes the first free path in list order and marks it taken, so calls
            // beyond the number of free paths return here.
            if (GetFreePath() == null) return;

            var curPath = GetFreePath();
            // Spawns at the path's first child, which is also the first entry of the waypoint
            // list.
            var curHuman = Instantiate(GetRandomHumanPrefab(), curPath.transform.GetChild(0).transform.position, Quaternion.identity);

            // Passes the path's direct children, in sibling order, into the Blackboard variable
            // "_waypoints".
            curHuman.GetComponent<NodeCanvas.Framework.Blackboard>().GetVariable("_waypoints", null).value = GetWaypoints(curPath);

            curHuman.transform.parent = transform;
            curHuman.name += " [" + curPath.name + "]";
            CurrentActiveHumans.Add(curHuman);
            curPath.IsPathAvailable = false;

            Debug.Log(DebugColorizer.LogHeader("CROWD") + " Human spawned");
        }

        public void DeleteAllHumans()
        {
            foreach (var human in CurrentActiveHumans)
                Destroy(human);
            CurrentActiveHumans.Clear();
            // Reopens every path so the next spawn round can reuse them.
            SetPathsAvailable();
        }

        private void Awake()
        {
            Instance = this;
            SetPathsAvailable();
        }

        private void Start()
        {
            StartCoroutine(SpawnHumans());
        }

        private IEnumerator SpawnHumans()
        {
            // Always loop until program exit.
            while (true)
            {
                // Makes one CreateHuman call per path. With 3 paths of which 1 is taken, the first
                // two calls spawn and the third returns early.
                foreach (PathCreator path in PathsList)
                {
                    CreateHuman();
                }
                // A new WaitForSeconds is built each round, so a changed interval applies from the
                // next wait.
                yield return new WaitForSeconds(TimeToSpawnHumans);
            }
        }

        private PathCreator GetFreePath()
        {
            foreach (PathCreator path in PathsList)
            {
                if (path.IsPathAvailable)
                    return path;
            }
            return null;
        }

        private List<GameObject> GetWaypoints(PathCreator pathCreator)
        {
            if (pathCreator != null)
            {
                var waypoints = new List<GameObject>();

                foreach (Transform child in pathCreator.transform)
                {
                    waypoints.Add(child.gameObject);
                }
                return waypoints;
            }
            return null;
        }
        private GameObject GetRandomHumanPrefab()
        {
            if (HumanPrefabs.Count == 0)
            {
                Debug.LogError("Humans List can not be empty.");
                return null;
            }
            int randomHuman = Random.Range(0, HumanPrefabs.Count);
            return HumanPrefabs[randomHuman];
        }

        public void IncreaseTimeToWait()
        {
            // Doubling or halving turns the default 35 second interval into 70 or 17.5 seconds.
            TimeToSpawnHumans *= 2;
            Debug.Log("Time To Wait Increased:" + TimeToSpawnHumans);
        }

        public void DecreaseTimeToWait()
        {
            TimeToSpawnHumans /= 2;
            Debug.Log("Time To Wait Decreased:" + TimeToSpawnHumans);
        }
    }
}
