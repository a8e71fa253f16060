/*
 * Toggles a set of lights with a lever. The use key only works once the electric box is repaired.
 * Each press flips IsOn, plays a click, rotates the lever and pushes the new state to every
 * registered LightHook. Start applies the serialized IsOn, and lights registered later receive the
 * current state at once.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.Utilities;
using UnityEngine;

namespace Game
{
    public class LightSwitchController : MonoBehaviour, IInteractable
    {
        public bool IsOn;
        [Space(20f)]
        public string itemName;
        public InteractionButtons interactionButtons;
        
        [Space]
        [SerializeField] private Transform switchLeverTransform;

        private readonly Vector3 _leverOnPosition = new Vector3(-35, 0 , 0);
        private readonly Vector3 _leverOffPosition = new Vector3(35, 0 , 0);
        public List<LightHook> LightList = new List<LightHook>();
        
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
            if (!Input.GetKeyDown(GameManager.Instance.InputData.Use))
                return;

            if (!GameManager.Instance.IsElectricBoxRepaired)
            {
                NotificationController.Instance.ShowNotification("Notification10", 15f);
                return;
            }
            
            // Completes the attached task on every successful press, before the toggle.
            if (gameObject.GetComponent<TaskImplementationHook>())
                gameObject.GetComponent<TaskImplementationHook>().CompleteTask();
            
            IsOn = !IsOn;
            AudioController.Instance.PlayAudioOneShot(gameObject.GetComponent<AudioSource>(), "SFX.SwitchON");
            OnOffSwitch();
        }
        
        private void Start()
        {
            OnOffSwitch();
        }
        
        private void OnOffSwitch()
        {
            // Rotates to -35 degrees on the local x axis when on and +35 when off, over half a
            // second.
            switchLeverTransform.DOLocalRotate(IsOn ? _leverOnPosition : _leverOffPosition, 0.5f);
            
            // With no lights the lever still moves.
            if(LightList.IsNullOrEmpty())
                return;
            
            foreach (var t in LightList)
            {
                t.ChangeState(IsOn);
            }
        }

        public void UpdateLightList(LightHook lightHook)
        {
            LightList.Add(lightHook);
            // Reapplies the state to all lights, which brings the new one in line with the lever.
            OnOffSwitch();
        }
    }
}
