// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy, positions, scale
// and a rotation kept as Euler angles. Positions ignore the parents' rotation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
            set => localPosition = parentTransform == null ? value : Vector3.Divide(value - parentTransform.position, parentTransform.lossyScale);
        }

        /// <summary>
        /// Only the object's own Euler angles count here, so a parent's rotation is not added,
        /// unlike Unity, where rotation is the world rotation.
        /// </summary>
        public Quaternion rotation => Quaternion.Euler(localEulerAngles);
        public Quaternion localRotation { get => Quaternion.Euler(localEulerAngles); set => localEulerAngles = value.eulerAngles; }

        public Vector3 right
        {
            // Only the z angle is used, as a 2D direction, unlike Unity, where right turns
            // Vector3.right by the full 3D rotation.
            get { float a = localEulerAngles.z * Mathf.Deg2Rad; return new Vector3(Mathf.Cos(a), Mathf.Sin(a), 0); }
            set { if (value.x != 0 || value.y != 0) localEulerAngles.z = Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg; }
        }

        public void Rotate(Vector3 eulers) { localEulerAngles = localEulerAngles + eulers; }

        public Vector3 InverseTransformPoint(Vector3 point) { return Vector3.Divide(point - position, lossyScale); }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform) return;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 world = position;
            Vector3 worldScale = lossyScale;
            AttachTo(newParent);
            if (newParent == null) GameObject.SceneRoots.Add(gameObject);
            if (worldPositionStays)
            {
                position = world;
                localScale = newParent == null ? worldScale : Vector3.Divide(worldScale, newParent.lossyScale);
            }
            bool isActive = gameObject.activeInHierarchy;
            if (isActive && !wasActive) EngineLoop.Activate(gameObject);
        }

        /// <summary>Moves this transform under another without engine messages.</summary>
        internal void AttachTo(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else GameObject.SceneRoots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        /// <summary>Finds a descendant by a path of names such as "Sprite/Skins".</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.gameObject.name == part);
                if (current == null) return null;
            }
            return current;
        }

        /// <summary>This object and its descendants, parents first; only active ones unless asked for all.</summary>
        internal IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && (!gameObject.activeSelf || gameObject.destroyed)) yield break;
            yield return gameObject;
            foreach (Transform child in children.ToArray())
                foreach (GameObject go in child.Descendants(includeInactive))
                    yield return go;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// In this stub it is simply the local x and y, unlike Unity, where it is measured from the
        /// anchors.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }
}
