/*
 * Marks a patch of dirt that the player sweeps with the broom. Pressing the clean key shows the
 * broom and points the sweep event at this patch. When the sweep fires, the patch plays effects,
 * completes any attached task and destroys itself half a second later. Start and OnDestroy keep
 * the shared dirt counter equal to the number of live patches.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game
{
    public class DirtyInteractableHook : MonoBehaviour, IInteractable
    {
        [Space(20f)]
        [SerializeField] private string itemName = "Dirty";
        public InteractionButtons interactionButtons;
        
        [SerializeField] private ParticleSystem particleSystem;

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
            if (!Input.GetKeyDown(GameManager.Instance.InputData.Clean))
                return;
            
            MessUIController.Instance.ActivateBroom();
            // Plain assignment replaces any earlier handler, so only the most recently targeted
            // patch reacts to the next sweep.
            BroomEventsReciver.Instance.OnBroomSweep = DeleteDirty;
        }

        private void DeleteDirty()
        { 
            // Unsubscribes first so a second sweep event cannot run this twice.
            BroomEventsReciver.Instance.OnBroomSweep -= DeleteDirty;
            
            AudioController.Instance.PlayAudioOneShot(AudioController.Instance.PlayerSFX, "SFX.BroomSweep01");
            SteamAchievementsManager.GetAchievement(SteamAchievementsManager.ACH_Cleaner);
            particleSystem.Play();
            if (gameObject.GetComponent<TaskImplementationHook>())
                gameObject.GetComponent<TaskImplementationHook>().CompleteTask();

            LeanTween.delayedCall(0.5f, () =>
            {
                if(gameObject.GetComponent<DeletableHook>())
                    gameObject.GetComponent<DeletableHook>().ChangeStatement(true);
                Destroy(gameObject);
            });
        }

        private void Start()
        {
            particleSystem.Stop();
            MessController.Instance.AmountOfDirty++;
        }
        
        private void OnDestroy()
        {
            MessController.Instance.AmountOfDirty--;
            // Removes the handler if the patch is destroyed before any sweep.
            BroomEventsReciver.Instance.OnBroomSweep -= DeleteDirty;
        }
    }
}
