// Stand-in for the Unity engine (no engine here): Transform and RectTransform (position, scale and parent; rotation is kept but not applied).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            var before = Player.ActiveStates(gameObject);
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            else
                Player.RemoveRoot(gameObject);
            parentTransform = p;
            if (p != null)
                p.children.Add(this);
            else if (!gameObject.isAsset)
                Player.AddRoot(gameObject);
            if (worldPositionStays)
                position = world;
            Player.ActiveChanged(before);
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        /// <summary>The child at that path. Under a scene object a missing child is made, as the scene's author would have put it there.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                var child = t.children.FirstOrDefault(c => c.name == part);
                // Unity's Find returns null for a missing child, but here one is made under a
                // scene object that is not destroyed.
                if (child == null && t.gameObject.isSceneObject && !t.gameObject.destroyed)
                {
                    var go = new GameObject(part, t.gameObject.isAsset) { isSceneObject = true };
                    go.transform.SetParent(t, false);
                    child = go.transform;
                }
                if (child == null)
                    return null;
                t = child;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        /// <summary>
        /// These are fixed world axes that ignore rotation, where Unity turns them with the
        /// transform's rotation.
        /// </summary>
        public Vector3 forward { get { return Vector3.forward; } }
        public Vector3 up { get { return Vector3.up; } }
        public Vector3 right { get { return Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var d = p - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        public void Translate(Vector3 translation) { localPosition += translation; }
        /// <summary>Moves by a translation given in the space of relativeTo (scale only).</summary>
        public void Translate(Vector3 translation, Transform relativeTo)
        {
            position += relativeTo == null ? translation : Vector3.Scale(relativeTo.lossyScale, translation);
        }
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis * angle); }
        /// <summary>
        /// Both LookAt overloads leave the rotation unchanged, where Unity turns the transform
        /// toward the target.
        /// </summary>
        public void LookAt(Transform target) { }
        public void LookAt(Vector3 worldPosition) { }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
    }
}
