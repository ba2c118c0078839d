// Engine stand-in: 2D box colliders, point queries and the trigger step (enter and exit).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); } }

        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                // The box is scaled but not rotated, unlike Unity, whose bounds enclose the
                // rotated box.
                return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0));
            }
        }
    }

    public static class Physics2D
    {
        static readonly HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        static List<Collider2D> LiveColliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject root in SceneManagement.SceneManager.AllRoots())
            {
                foreach (Collider2D collider in root.GetComponentsInChildren<Collider2D>())
                {
                    if (collider.Live) list.Add(collider);
                }
            }
            return list;
        }

        /// <summary>Colliders holding the point, nearest the camera (lowest z, then highest sorting order) first.</summary>
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            List<Collider2D> hits = LiveColliders().FindAll(c => c.bounds.Contains2D(point));
            hits.Sort((a, b) =>
            {
                int byZ = a.transform.position.z.CompareTo(b.transform.position.z);
                return byZ != 0 ? byZ : SortingOrder(b).CompareTo(SortingOrder(a));
            });
            return hits.ToArray();
        }

        static int SortingOrder(Collider2D collider)
        {
            Renderer renderer = collider.GetComponent<Renderer>();
            return renderer != null ? renderer.sortingOrder : 0;
        }

        /// <summary>
        /// Two live colliders on different objects, one a trigger, whose bounds begin to overlap get
        /// OnTriggerEnter2D on both objects; when they stop overlapping, OnTriggerExit2D.
        /// </summary>
        internal static void TriggerStep()
        {
            List<Collider2D> colliders = LiveColliders();
            HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // No Rigidbody2D is required, unlike Unity, which sends trigger messages only
                    // when one of the two colliders has one.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add(Tuple.Create(a, b));
                }
            }
            foreach (Tuple<Collider2D, Collider2D> pair in new List<Tuple<Collider2D, Collider2D>>(touching))
            {
                if (now.Contains(pair)) continue;
                touching.Remove(pair);
                if (pair.Item1.destroyed || pair.Item2.destroyed) continue;
                Send(pair.Item1, pair.Item2, "OnTriggerExit2D");
            }
            foreach (Tuple<Collider2D, Collider2D> pair in now)
            {
                if (!touching.Add(pair)) continue;
                Send(pair.Item1, pair.Item2, "OnTriggerEnter2D");
            }
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            if (!a.destroyed) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
            if (!b.destroyed) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
        }

        internal static void Reset() { touching.Clear(); }
    }
}
