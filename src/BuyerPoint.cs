/*
 * Marks a place that customers walk to. On Start it registers with BuyersController under its
 * PointType, and on destroy it unregisters, so the controller's point lists follow what is in the
 * scene. Shelf points also cache the ShelfController on their parent and expose it; for other
 * types the property stays null.
 */
using UnityEngine;

namespace Game
{
    public class BuyerPoint : MonoBehaviour 
    {
        #region Props
        [SerializeField] private PointType pointerType;
        
        private ShelfController _shelfController;

        public ShelfController ShelfController
        {
            get { return _shelfController; }
        }
        #endregion

        #region Functions
        private void Start()
        {
            BuyersController.Instance.AddPoint(this, pointerType);
            
            if (pointerType == PointType.Shelf)
            
                _shelfController = this.transform.parent.GetComponent<ShelfController>();
        }
        
        private void OnDestroy()
        {
            BuyersController.Instance.RemovePoint(this, pointerType);
        }
        
        #region Gizmos

        /// <summary>
        /// Draws in the point's local space: a faint sphere always and an opaque one when the point
        /// is selected. Colour shows the type: grey shelf, yellow cashbox, green spawn and red
        /// exit.
        /// </summary>
        private void OnDrawGizmos()
        {
            Gizmos.color = GizmoColor(pointerType);
            Gizmos.matrix = this.transform.localToWorldMatrix;
            Gizmos.DrawSphere(Vector3.zero, 0.25f);
        }
        private void OnDrawGizmosSelected()
        {
            Gizmos.color = GizmoColor(pointerType, 1);
            Gizmos.matrix = this.transform.localToWorldMatrix;
            Gizmos.DrawSphere(Vector3.zero, 0.25f);
        }
        
        /// <summary>
        /// Any type not listed falls back to the shelf grey.
        /// </summary>
        private Color GizmoColor(PointType pointType, float alpha = 0.25f)
        {
            switch (pointType)
            {
                case PointType.Shelf:
                    
                    return new Color(0.5f, 0.5f, 0.5f, alpha);
                    
                case PointType.Cashbox:
                    
                    return new Color(1f, 0.92f, 0.016f, alpha);
                    
                case PointType.Spawn:
                    
                    return new Color(0, 1f, 0, alpha);
                    
                case PointType.Exit:

                    return new Color(1f, 0, 0, alpha);
                    
                default:
                    
                    return new Color(0.5f, 0.5f, 0.5f, alpha);
                    
            }
        }

        #endregion

        #endregion
    }
}
