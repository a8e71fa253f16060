// Stands in for the engine's Transform (hierarchy, sibling order, local and world pose) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField] internal Vector3 lp, ls = Vector3.one;
        [SerializeField] internal Quaternion lr = Quaternion.identity;
        [System.NonSerialized] internal Transform p;
        [System.NonSerialized] internal List<Transform> kids = new List<Transform>();

        public Transform parent { get => p; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.p != null) t = t.p; return t; } }
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        public IEnumerator GetEnumerator() { for (int i = 0; i < kids.Count; i++) yield return kids[i]; }
        public bool IsChildOf(Transform t) { for (var x = this; x != null; x = x.p) if (x == t) return true; return false; }

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform np, bool worldPositionStays)
        {
            if (np == p) return;
            if (np != null && np.IsChildOf(this)) { Debug.LogError("Cannot make a transform a child of itself."); return; }
            var wp = position; var wr = rotation; var ws = lossyScale; bool was = go.activeInHierarchy;
            p?.kids.Remove(this);
            p = np; np?.kids.Add(this);
            if (worldPositionStays) { position = wp; rotation = wr; localScale = np == null ? ws : Runtime.Div(ws, np.lossyScale); }
            if (np != null && np.go.sceneData != go.sceneData) Runtime.SetScene(go, np.go.sceneData);
            else if (was != go.activeInHierarchy) Runtime.RefreshTree(go);
        }
        public int GetSiblingIndex() => p != null ? p.kids.IndexOf(this) : Runtime.Roots(go.sceneData).IndexOf(go);
        /// <summary>
        /// On a root transform this does nothing, whereas Unity reorders roots within their scene;
        /// GetSiblingIndex here still reads the root order.
        /// </summary>
        public void SetSiblingIndex(int i) { if (p == null) return; p.kids.Remove(this); p.kids.Insert(Mathf.Clamp(i, 0, p.kids.Count), this); }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var k in t.kids) if (k.go.name == part && !k.go.destroyed) { next = k; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value.normalized; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 position { get => p == null ? lp : p.TransformPoint(lp); set => lp = p == null ? value : p.InverseTransformPoint(value); }
        public Quaternion rotation { get => p == null ? lr : p.rotation * lr; set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
        /// <summary>
        /// Scales are multiplied componentwise and parent rotations are ignored, whereas Unity
        /// derives lossyScale from the world matrix, so the two differ under a rotated parent with
        /// non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Matrix4x4 localToWorldMatrix => p == null ? Matrix4x4.TRS(lp, lr, ls) : p.localToWorldMatrix * Matrix4x4.TRS(lp, lr, ls);

        public Vector3 TransformPoint(Vector3 v) { var l = lp + lr * Vector3.Scale(ls, v); return p == null ? l : p.TransformPoint(l); }
        public Vector3 InverseTransformPoint(Vector3 w) { var u = p == null ? w : p.InverseTransformPoint(w); return Runtime.Div(Quaternion.Inverse(lr) * (u - lp), ls); }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) { var d = worldPosition - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp); }
    }

    public class RectTransform : Transform
    {
        // Anchors stay together at the centre, so the rect is sizeDelta around the pivot.
        public Vector2 sizeDelta = new Vector2(100, 100), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get => new Vector2(lp.x, lp.y); set { lp.x = value.x; lp.y = value.y; } }
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
