/*
 * Holds the list of teller data and exposes itself through a static Instance set in Awake.
 */
using System.Collections.Generic;
using Game.Data;
using UnityEngine;

namespace Game
{
    public class HireApp : MonoBehaviour
    {
        public static HireApp Instance;

        public List<TellerData> TellerData = new List<TellerData>();

        private void Awake()
        {
            Instance = this;
        }
    }
}
