/*
 * Empties the dumpster on the clear key. With nothing inside it shows a notification; otherwise it
 * plays effects, destroys every object the trigger has recorded and clears the list.
 * DumpsterTrigger fills and trims that list.
 */
using System.Collections.Generic;
using Sirenix.Utilities;
using UnityEngine;

namespace Game
{
    public class DumpsterController : MonoBehaviour, IInteractable
    {
        [Space(20f)]
        [SerializeField] private string itemName = "Dumpster";
        public InteractionButtons interactionButtons;

        [Space(20f)]
        public List<GameObject> DumpsterList;

        public ParticleSystem ParticleSystem;

        public string ItemName
        {
            get => itemName;
            set => itemName = value;
        }

        public InteractionButtons InteractionButtons
        {
            get => interactionButtons;
            set => interactionButtons = value;
        }

        public void Interact()
        {
            if (!Input.GetKeyDown(GameManager.Instance.InputData.Clear))
                return;

            // Treats a null list the same as an empty one.
            if (DumpsterList.IsNullOrEmpty())
            {
                NotificationController.Instance.ShowNotification("Notification05", 15f);
                return;
            }

            ParticleSystem.Play();
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.DumpsterClear");
            SteamAchievementsManager.GetAchievement(SteamAchievementsManager.ACH_NoRubbish);
            
            foreach (var item in DumpsterList)
            {
                // Entries can already be destroyed elsewhere, and Unity's overloaded null check
                // skips them.
                if (item != null) Destroy(item.gameObject);
            }
            
            // Cleared after the loop because the collection cannot change while it is being
            // enumerated.
            DumpsterList.Clear();
        }

        private void Awake()
        {
            ParticleSystem.Stop();
        }
    }
}
