/*
 * Opens and closes a door by playing one Animation clip forward or in reverse, with the clip
 * chosen at Start by IsForwardOpen. OpenCloseDoor toggles on an open flag. Opening can start a 15
 * second auto-close coroutine, and the shop's main door also sets the game's shop-open state.
 */
using System.Collections;
using UnityEngine;

namespace Game
{
    public class DoorController : MonoBehaviour
    {
        public float OpenSpeed = 1;
        public float CloseSpeed = 1;

        [Space]
        public bool IsShopMainDoor = false;
        public bool EnableAutoClose = false;

        public bool IsForwardOpen = true;

        [Space]
        public string OpenForwardAnimName = "Door_anim";
        public string OpenBackwardAnimName = "DoorBack_anim";

        private Animation anim;

        private string _animName;

        private bool isOpen = false;
        private Vector3 relativePos;
        private Coroutine _autoCloseRoutine;

        private void Start()
        {
            anim = GetComponent<Animation>();

            _animName = IsForwardOpen ? OpenForwardAnimName : OpenBackwardAnimName;
        }

        void OpenDoor()
        {

            anim[_animName].speed = 1 * OpenSpeed;
            // Opening always restarts the clip from its beginning at OpenSpeed.
            anim[_animName].normalizedTime = 0;
            anim.Play(_animName);

            isOpen = true;

            if (EnableAutoClose)
            {
                _autoCloseRoutine = StartCoroutine(AutoClose());
            }

            if (IsShopMainDoor)
            {
                GameManager.Instance.isShopOpened = true;
            }

        }

        void CloseDoor()
        {

            anim[_animName].speed = (-1f) * CloseSpeed;	//negative parameter means playing animation in reverse
            // If the clip is still part way through, it reverses from its current point; otherwise
            // it starts from the end, because negative speed plays toward zero.
            if (anim[_animName].normalizedTime > 0f)
            {
                anim[_animName].normalizedTime = anim[_animName].normalizedTime;
            }
            else
            {
                anim[_animName].normalizedTime = 1f;	// playing from the end, cause speed is negative for that moment. 
            }

            anim.Play(_animName);
            isOpen = false;

            // A manual close cancels the pending auto-close so it cannot fire on a door that is
            // already shut or later reopened.
            if (EnableAutoClose && _autoCloseRoutine != null)
            {
                StopCoroutine(_autoCloseRoutine);
                _autoCloseRoutine = null;
            }

            if(IsShopMainDoor)
            {
                GameManager.Instance.isShopOpened = false;
            }
        }

        IEnumerator AutoClose()
        {
            yield return new WaitForSeconds(15);
            // The handle is cleared before CloseDoor, so CloseDoor does not stop this running
            // coroutine.
            _autoCloseRoutine = null;
            CloseDoor(); // auto close
        }

        public void OpenCloseDoor()
        {
            if (isOpen)
            {
                CloseDoor();
            }
            else
            {
                OpenDoor();
            }
        }
    }

}
