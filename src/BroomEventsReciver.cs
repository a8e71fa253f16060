/*
 * Holds a static instance whose two public call methods invoke the broom-animation-ended and
 * broom-sweep delegates, so other components react by setting those delegates.
 */
using System;
using UnityEngine;

namespace Game
{
    public class BroomEventsReciver : MonoBehaviour
    {
        public static BroomEventsReciver Instance;
        
        public Action OnBroomAnimationEnded;
        public Action OnBroomSweep;

        public void OnBroomAnimationEndedCall()
            => OnBroomAnimationEnded?.Invoke();

        public void OnBroomSweepCall()
            => OnBroomSweep?.Invoke();

        private void Awake()
        {
            Instance = this;
        }
    }
}
