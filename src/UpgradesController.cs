/*
 * Applies purchased upgrades, read as flags from GameManager, to the scene. Area upgrades swap an
 * object group for a garbage group; the CCTV, turnstile and barker upgrades switch their objects
 * on; and markup levels set GameManager's markup multiplier. Other code reaches it through the
 * static Instance set in Awake and calls EnableUpgrades or a single enable method.
 */
using UnityEngine;

namespace Game
{
    public class UpgradesController : MonoBehaviour
    {
        #region Variables

        public static UpgradesController Instance;

        [Header("Additional Area Left")]
        [SerializeField] GameObject areaLeftObjects;
        [SerializeField] GameObject areaLeftGarbage;

        [Header("Additional Area Right")]
        [SerializeField] GameObject areaRightObjects;
        [SerializeField] GameObject areaRightGarbage;

        [Header("CCTV")]
        [SerializeField] GameObject cctv;

        [Header("Additional Area Right")]
        [SerializeField] GameObject turnstile;

        [Header("Barker Elephant")]
        [SerializeField] GameObject barkerElephantObject;

        #endregion

        #region Main Methods

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Checks every flag and applies each owned upgrade; calling it twice gives the same
        /// result, since each step only sets state.
        /// </summary>
        public void EnableUpgrades()
        {
            if (GameManager.Instance.AdditionalAreaLeft)
                EnableUpgradeAreaLeft();

            if (GameManager.Instance.AdditionalAreaRight)
                EnableUpgradeAreaRight();

            if (GameManager.Instance.CCTV)
                EnableUpgradeCCTV();

            if (GameManager.Instance.Turnstile)
                EnableUpgradeTurnstile();

            // Markup checks run from the lowest level to the highest, so the highest owned level's
            // value wins: owning levels 1 and 3 sets 1.5, then 2.5.
            if (GameManager.Instance.MarkupLevelFirst)
                EnableUpgradeMarkupLevel1();

            if (GameManager.Instance.MarkupLevelTwo)
                EnableUpgradeMarkupLevel2();

            if (GameManager.Instance.MarkupLevelThree)
                EnableUpgradeMarkupLevel3();

            if (GameManager.Instance.MarkupLevelFour)
                EnableUpgradeMarkupLevel4();

            if (GameManager.Instance.BarkerWorker)
                EnableBarkerElephant();
        }

        public void EnableUpgradeAreaLeft()
        {
            // Both calls set absolute active states, so repeating the area upgrade leaves the
            // scene unchanged.
            areaLeftObjects.SetActive(false);
            areaLeftGarbage.SetActive(true);
        }

        public void EnableUpgradeAreaRight()
        {
            areaRightObjects.SetActive(false);
            areaRightGarbage.SetActive(true);
        }

        public void EnableUpgradeCCTV()
        {
            // cctv is already a GameObject, so .gameObject returns the same object.
            cctv.gameObject.SetActive(true);
        }

        public void EnableUpgradeTurnstile()
        {
            turnstile.gameObject.SetActive(true);
        }

        public void EnableUpgradeMarkupLevel1()
        {
            // Each level adds 0.5 to the multiplier, from 1.5 at level 1 to 3 at level 4; the
            // value is assigned, not added to the current one.
            GameManager.Instance.CurMarkupLevel = 1.5f;
        }

        public void EnableUpgradeMarkupLevel2()
        {
            GameManager.Instance.CurMarkupLevel = 2f;
        }

        public void EnableUpgradeMarkupLevel3()
        {
            GameManager.Instance.CurMarkupLevel = 2.5f;
        }

        public void EnableUpgradeMarkupLevel4()
        {
            GameManager.Instance.CurMarkupLevel = 3f;
        }

        public void EnableBarkerElephant()
        {
            barkerElephantObject.SetActive(true);
        }

        #endregion
    }
}
