using UnityEngine;

namespace Game
{
    public class DeletableHook : MonoBehaviour
    {
        /// <summary>
        /// Means Removable, when game loads
        /// </summary>
        public bool IsNeedToBeDeleted = false;
        [HideInInspector]
        public bool IsDeletable;

        private void Start()
        {
            if (!IsNeedToBeDeleted) return; //If it doesnt need to be removed, just return;

            if (ES3.FileExists("Deletable.json")) //If there is any object saved in the ES3
            {
                if (ES3.KeyExists(this.gameObject.name, "Deletable.json")) //If this is a marked game object to be removed then don't keep it
                {
                    Destroy(this.gameObject); //Delete the object
                }
            }
        }

        public void ChangeStatement(bool isDeletable)
        {
            if (!IsNeedToBeDeleted) return;

            IsDeletable = isDeletable;

            ES3.Save(this.gameObject.name, this.gameObject, "Deletable.json"); //Save the object as removed, so it is deleted when the game loads.
        }

        private void Update()
        {
            if (!IsNeedToBeDeleted) return;

            if (IsDeletable)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
