/*
 * Shows the broom while a sweep animation runs and tracks a trash meter. ActivateBroom turns the
 * broom and its icon on, and the broom-animation-ended event turns them off. Each garbage pickup
 * adds a quarter to the meter, and a full meter spawns a garbage bag and resets.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class MessUIController : MonoBehaviour
    {
        public static MessUIController Instance;
        
        public int TrashFillAmount;
	    public int TrashFillMaxAmount = 4;

        public Image TrashFillImage;
        public Image BroomImage;
        
        [Space]
        public GameObject broomGO;
        
        public Transform garbageBagSpawnPos;
        
        [Space]
        public GameObject garbageBagGO;
        
        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            TrashFillImage.fillAmount = 0;
            broomGO.SetActive(false);
            BroomImage.gameObject.SetActive(false);
            
            // Relies on the receiver's Instance being set in its Awake, which runs before this
            // Start for objects active at scene load.
            BroomEventsReciver.Instance.OnBroomAnimationEnded += HideBroom;
        }

        public void ActivateBroom()
        {
            BroomImage.gameObject.SetActive(true);
            broomGO.SetActive(true);
        }

        private void HideBroom()
        {
            BroomImage.gameObject.SetActive(false);
            broomGO.SetActive(false);
        }

        private void SetDefaultTrashImage()
        {
            TrashFillImage.fillAmount = 0f;
            TrashFillAmount = 0;
        }
        
        public void UpdateTrashImage()
        {
            var fillValue = 0.25f;

            TrashFillImage.fillAmount += Mathf.Clamp01(fillValue);
            TrashFillAmount++;
            
            // Four pickups give 0.25, 0.5, 0.75 and 1.0, so the fourth spawns a bag. Quarters add
            // exactly in floating point.
            if (TrashFillImage.fillAmount >= 1)
                SpawnTrashBag();
                
        }

        private void SpawnTrashBag()
        {
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.GarbageBagSpawn");
            Instantiate(garbageBagGO, garbageBagSpawnPos.position, Quaternion.identity);
            SetDefaultTrashImage();
        }
        
    }
}
