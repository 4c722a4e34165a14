// Stand-in for Unity's Transform (headless engine stand-in, see README): hierarchy and positions; rotation is kept but not applied to children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Parent links and child lists change through Detach and AttachTo inside
    /// EngineLoop.ChangeHierarchy, with parentless objects kept in EngineLoop.roots; world
    /// position, scale and rotation are composed up the parent chain, where position is the
    /// parent's position plus the local position scaled componentwise by the parent's lossy scale.
    /// </summary>
    public sealed class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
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
            return new List<Transform>(children).GetEnumerator();
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if ((object)newParent == (object)parentTransform)
            {
                return;
            }
            Vector3 worldPos = position;
            Vector3 worldScale = lossyScale;
            Quaternion worldRot = rotation;
            EngineLoop.ChangeHierarchy(gameObject, delegate
            {
                Detach();
                if ((object)newParent == null)
                {
                    EngineLoop.roots.Add(gameObject);
                }
                else
                {
                    AttachTo(newParent);
                }
            });
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = (object)parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
        }

        internal void AttachTo(Transform newParent)
        {
            parentTransform = newParent;
            newParent.children.Add(this);
        }

        internal void Detach()
        {
            if ((object)parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform = null;
            }
            else
            {
                EngineLoop.roots.Remove(gameObject);
            }
        }

        static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public Vector3 lossyScale
        {
            get
            {
                if ((object)parentTransform == null)
                {
                    return localScale;
                }
                return Vector3.Scale(parentTransform.lossyScale, localScale);
            }
        }

        public Vector3 position
        {
            get { return (object)parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        // Rotates by Euler angles in local space.
        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle));
        }

        public Vector3 TransformPoint(Vector3 local)
        {
            // No rotation is applied here, unlike Unity: a parent at (1,0,0) with lossy scale
            // (2,2,2) maps local (1,0,0) to (3,0,0) whatever its rotation.
            return position + Vector3.Scale(lossyScale, local);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 d = world - position;
            Vector3 s = lossyScale;
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }

        // Finds by path below this transform; below a placeholder missing children are made up.
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = current.FindChild(part);
                if ((object)next == null)
                {
                    if (!current.InPlaceholder())
                    {
                        return null;
                    }
                    next = new GameObject(part, current, true).transform;
                }
                current = next;
            }
            return current;
        }

        internal Transform FindChild(string childName)
        {
            for (int i = 0; i < children.Count; i++)
            {
                if (children[i].gameObject.name == childName && !children[i].destroyed)
                {
                    return children[i];
                }
            }
            return null;
        }

        internal bool InPlaceholder()
        {
            for (Transform t = this; (object)t != null; t = t.parentTransform)
            {
                if (t.gameObject.isPlaceholder)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
