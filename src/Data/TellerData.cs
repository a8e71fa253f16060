/*
 * Asset type describing one teller: an id, prefab and picture, name, age, salary, speed and
 * whether the teller is hired.
 */
using UnityEngine;

namespace Game.Data
{
    [CreateAssetMenu(fileName = "Teller Data", menuName = "Game Data/Teller Data")]
    public class TellerData : ScriptableObject
    {
        public int TellerUniqID;
        /// <summary>
        /// When this is empty, the shop scene builder fills it with its built Teller prefab.
        /// </summary>
        public GameObject TellerPrefab;
        public Sprite TellerPicture;

        [Space]
        public string TellerName;
        public int TellerAge;
        public int SalaryValue;
        public float SpeedValue;

        [Space]
        public bool IsTellerHired;
    }
}
