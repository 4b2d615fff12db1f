// Stand-in for UnityEngine's Transform: local values, with world values composed through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentField; }
            set
            {
                // Unity's parent setter keeps world position, rotation and scale; this stub
                // restores only the world position, so local rotation and scale carry over and the
                // world rotation and scale change with the new parent.
                Vector3 kept = position;
                attach(value);
                position = kept;
                Engine.sync(gameObject);
            }
        }

        internal void attach(Transform newParent)
        {
            if (!(parentField is null))
            {
                parentField.children.Remove(this);
            }
            Engine.roots.Remove(gameObject);
            parentField = newParent;
            if (!(newParent is null))
            {
                newParent.children.Add(this);
            }
            else
            {
                Engine.roots.Add(gameObject);
            }
        }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        internal Vector3 worldScale
        {
            get { return parentField is null ? localScale : Vector3.scale(parentField.worldScale, localScale); }
        }

        public Vector3 position
        {
            get
            {
                if (parentField is null)
                {
                    return localPosition;
                }
                return parentField.position + parentField.rotation * Vector3.scale(parentField.worldScale, localPosition);
            }
            set
            {
                if (parentField is null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = parentField.worldScale;
                Vector3 p = Quaternion.Inverse(parentField.rotation) * (value - parentField.position);
                localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return parentField is null ? localRotation : parentField.rotation * localRotation; }
            set { localRotation = parentField is null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Transform FindChild(string name)
        {
            return children.Find(child => child.name == name);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Translate(float x, float y, float z, Transform relativeTo)
        {
            Vector3 translation = new Vector3(x, y, z);
            position += relativeTo == null ? translation : relativeTo.rotation * translation;
        }

        public void Rotate(Vector3 eulerAngles)
        {
            localRotation = localRotation * Quaternion.Euler(eulerAngles);
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z));
        }
    }
}
