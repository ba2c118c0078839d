// Engine stand-in: Transform hierarchy with world values from the parent chain, and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal List<Transform> ChildList = new List<Transform>();
        [NonSerialized] Transform parentValue;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        internal void CopyLocal(Transform source)
        {
            localPosition = source.localPosition;
            localScale = source.localScale;
            localRotation = source.localRotation;
        }

        internal void TakeHierarchy(Transform old)
        {
            parentValue = old.parentValue;
            ChildList = old.ChildList;
            foreach (Transform child in ChildList) child.parentValue = this;
            if (parentValue != null) parentValue.ChildList[parentValue.ChildList.IndexOf(old)] = this;
        }

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return ChildList.Count; } }

        public Transform GetChild(int index) { return ChildList[index]; }

        public IEnumerator GetEnumerator() { return new List<Transform>(ChildList).GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays) { SetParentInternal(p, worldPositionStays); }

        internal void SetParentInternal(Transform p, bool worldPositionStays)
        {
            if (p == parentValue && (p != null || gameObject.sceneData != null)) return;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            if (parentValue != null) parentValue.ChildList.Remove(this);
            else SceneManager.RemoveRoot(gameObject);
            parentValue = p;
            if (p != null) p.ChildList.Add(this);
            else SceneManager.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 parentScale = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
            }
            bool isActive = gameObject.activeInHierarchy;
            if (!wasActive && isActive) EngineLoop.OnActivated(gameObject);
            if (wasActive && !isActive) EngineLoop.OnDeactivated(gameObject);
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public int GetSiblingIndex()
        {
            return parentValue != null ? parentValue.ChildList.IndexOf(this) : SceneManager.RootIndex(gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            if (parentValue == null)
            {
                SceneManager.SetRootIndex(gameObject, index);
                return;
            }
            List<Transform> list = parentValue.ChildList;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.ChildList)
                {
                    if (!child.destroyed && child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentValue != null ? parentValue.TransformPoint(local) : local;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentValue != null ? parentValue.InverseTransformPoint(point) : point;
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
        }

        public Vector3 position
        {
            get { return parentValue != null ? parentValue.TransformPoint(localPosition) : localPosition; }
            set { localPosition = parentValue != null ? parentValue.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return parentValue != null ? parentValue.rotation * localRotation : localRotation; }
            set { localRotation = parentValue != null ? Quaternion.Inverse(parentValue.rotation) * value : value; }
        }

        public Vector3 lossyScale
        {
            // This multiplies the local scales down the parent chain and ignores rotation. Unity
            // derives lossyScale from the world matrix, so a rotated parent with uneven scale
            // gives other values there.
            get { return parentValue != null ? Vector3.Scale(parentValue.lossyScale, localScale) : localScale; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z));
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            // This is simply the x and y of localPosition. Unity measures anchoredPosition from
            // the anchor reference point, so the two agree only where that point is the parent's
            // origin.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, with the pivot at the centre.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // The corners stay axis-aligned because rotation is never applied. Unity maps the
            // rectangle through the full world matrix, rotation included.
            Vector3 centre = position;
            Vector3 scale = lossyScale;
            float hw = sizeDelta.x * Math.Abs(scale.x) / 2;
            float hh = sizeDelta.y * Math.Abs(scale.y) / 2;
            fourCornersArray[0] = new Vector3(centre.x - hw, centre.y - hh, centre.z);
            fourCornersArray[1] = new Vector3(centre.x - hw, centre.y + hh, centre.z);
            fourCornersArray[2] = new Vector3(centre.x + hw, centre.y + hh, centre.z);
            fourCornersArray[3] = new Vector3(centre.x + hw, centre.y - hh, centre.z);
        }
    }
}
