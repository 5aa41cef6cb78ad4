// Stand-in for UnityEngine.Transform: a real parent/child hierarchy with local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp;
        Quaternion lr = new Quaternion(0, 0, 0, 1);
        Vector3 ls = new Vector3(1, 1, 1);

        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 wl = lossyScale;
            bool wasActive = go.activeInHierarchy;
            int scene = root.go.sceneHandle;
            if (parentT != null) parentT.children.Remove(this); else Engine.RemoveRoot(go);
            if (p == null) go.sceneHandle = scene;
            parentT = p;
            if (p != null) p.children.Add(this); else Engine.AddRoot(go);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p != null ? p.lossyScale : new Vector3(1, 1, 1);
                ls = new Vector3(Div(wl.x, ps.x), Div(wl.y, ps.y), Div(wl.z, ps.z));
            }
            if (wasActive != go.activeInHierarchy) Engine.ActiveChanged(go, !wasActive);
        }

        public int GetSiblingIndex() => parentT != null ? parentT.children.IndexOf(this) : Engine.RootIndex(go);
        public void SetSiblingIndex(int index)
        {
            if (parentT == null) { Engine.SetRootIndex(go, index); return; }
            var list = parentT.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.children) if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => ToEuler(lr); set => lr = FromEuler(value); }
        public Vector3 eulerAngles { get => ToEuler(rotation); set => rotation = FromEuler(value); }

        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : Mul(parentT.rotation, lr);
            set => lr = parentT == null ? value : Mul(Inv(parentT.rotation), value);
        }
        /// <summary>
        /// Multiplies local scales axis by axis and ignores rotation. Unity derives lossy scale
        /// from the full world matrix, so the two differ once a rotated object sits under
        /// non-uniformly scaled ancestors.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                if (parentT == null) return ls;
                var p = parentT.lossyScale;
                return new Vector3(p.x * ls.x, p.y * ls.y, p.z * ls.z);
            }
        }

        /// <summary>
        /// Applies the combined lossy scale and then the world rotation. Unity applies each
        /// ancestor's scale in that ancestor's own frame, so results match only when no rotated
        /// child sits under a non-uniform scale.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var r = Rot(rotation, new Vector3(p.x * s.x, p.y * s.y, p.z * s.z));
            var w = position;
            return new Vector3(w.x + r.x, w.y + r.y, w.z + r.z);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var w = position; var s = lossyScale;
            var r = Rot(Inv(rotation), new Vector3(p.x - w.x, p.y - w.y, p.z - w.z));
            return new Vector3(Div(r.x, s.x), Div(r.y, s.y), Div(r.z, s.z));
        }

        public void Rotate(float x, float y, float z) => lr = Mul(lr, FromEuler(new Vector3(x, y, z)));

        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        static Quaternion Inv(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        static Quaternion Mul(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        static Vector3 Rot(Quaternion q, Vector3 v)
        {
            float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
            return new Vector3(v.x + q.w * tx + (q.y * tz - q.z * ty), v.y + q.w * ty + (q.z * tx - q.x * tz), v.z + q.w * tz + (q.x * ty - q.y * tx));
        }
        internal static Quaternion FromEuler(Vector3 e)
        {
            const double d = Math.PI / 360;
            double cx = Math.Cos(e.x * d), sx = Math.Sin(e.x * d), cy = Math.Cos(e.y * d), sy = Math.Sin(e.y * d), cz = Math.Cos(e.z * d), sz = Math.Sin(e.z * d);
            var qx = new Quaternion((float)sx, 0, 0, (float)cx);
            var qy = new Quaternion(0, (float)sy, 0, (float)cy);
            var qz = new Quaternion(0, 0, (float)sz, (float)cz);
            return Mul(Mul(qy, qx), qz);
        }
        internal static Vector3 ToEuler(Quaternion q)
        {
            double m12 = 2 * (q.y * q.z - q.w * q.x), m02 = 2 * (q.x * q.z + q.w * q.y), m22 = 1 - 2 * (q.x * q.x + q.y * q.y);
            double m10 = 2 * (q.x * q.y + q.w * q.z), m11 = 1 - 2 * (q.x * q.x + q.z * q.z), m20 = 2 * (q.x * q.z - q.w * q.y), m00 = 1 - 2 * (q.y * q.y + q.z * q.z);
            double a = Math.Asin(Math.Clamp(-m12, -1, 1)), b, c;
            if (Math.Abs(m12) < 0.99999) { b = Math.Atan2(m02, m22); c = Math.Atan2(m10, m11); }
            else { b = Math.Atan2(-m20, m00); c = 0; }
            static float Deg(double r) { var v = (float)(r * 180 / Math.PI) % 360; if (v < 0) v += 360; return Math.Abs(v - 360) < 1e-4f ? 0 : v; }
            return new Vector3(Deg(a), Deg(b), Deg(c));
        }
    }
}
