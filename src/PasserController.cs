/*
 * At start, fires the Man trigger, the Girl trigger, or both on the Animator, depending on the two
 * flags. With neither flag set, the Animator stays in its default state. An Animator must be on
 * the same object, or Start throws.
 */
using UnityEngine;

namespace Game
{
    public class PasserController : MonoBehaviour
    {
        public bool IsMan;
        public bool IsGirl;

        private static readonly int Man = Animator.StringToHash("Man");
        private static readonly int Girl = Animator.StringToHash("Girl");

        private void Start()
        {
            var animator = gameObject.GetComponent<Animator>();

            if (IsMan)
            {
                animator.SetTrigger(Man);
            }
            
            if (IsGirl)
            {
                animator.SetTrigger(Girl);
            }
        }
    }
}
