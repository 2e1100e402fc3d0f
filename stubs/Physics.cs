// Stand-in for the Unity engine's physics: bodies move by their velocity, colliders are
// axis-aligned boxes that raise trigger messages and answer box casts. No gravity, no solid
// collisions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
        /// <summary>
        /// Kept but never applied: Simulate moves bodies only by linearVelocity, while Unity would
        /// also spin them.
        /// </summary>
        public Vector3 angularVelocity;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal Vector3 worldCenter => transform.position + transform.TransformVector(center);
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        internal static readonly HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>
        /// The nearest collider, triggers included, that the box meets moving along direction within
        /// maxDistance; those that it overlaps where it starts are skipped.
        /// </summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance)
        {
            hitInfo = default;
            // The orientation argument is ignored, so the box is always axis-aligned; Unity turns
            // it by that rotation.
            Vector3 dir = direction.normalized;
            bool found = false;
            foreach (var box in Engine.Components<BoxCollider>().Where(b => b.enabled))
            {
                Vector3 offset = center - box.worldCenter;
                Vector3 reach = box.size / 2 + halfExtents;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (dir[i] == 0f)
                    {
                        if (Math.Abs(offset[i]) >= reach[i])
                            exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (-reach[i] - offset[i]) / dir[i], t2 = (reach[i] - offset[i]) / dir[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter < 0f || enter >= exit || enter > maxDistance || (found && enter >= hitInfo.distance))
                    continue;
                hitInfo = new RaycastHit { collider = box, distance = enter };
                found = true;
            }
            return found;
        }

        internal static void Simulate()
        {
            foreach (var body in Engine.Components<Rigidbody>())
                body.position += body.linearVelocity * Time.fixedDeltaTime;

            var boxes = Engine.Components<BoxCollider>().Where(b => b.enabled).ToArray();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    // Unity raises trigger messages only when one of the pair has a Rigidbody;
                    // here any overlap involving a trigger counts.
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && Overlap(boxes[i], boxes[j]))
                        now.Add((boxes[i], boxes[j]));
                }
            }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToArray())
                Notify(pair, "OnTriggerEnter");
            // As in the engine, a collider turned off or gone ends its pairs without OnTriggerExit.
            foreach (var pair in touching.Where(p => !now.Contains(p) && boxes.Contains(p.Item1) && boxes.Contains(p.Item2)).ToArray())
                Notify(pair, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        private static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 offset = a.worldCenter - b.worldCenter, reach = a.size / 2 + b.size / 2;
            return Math.Abs(offset.x) < reach.x && Math.Abs(offset.y) < reach.y && Math.Abs(offset.z) < reach.z;
        }

        private static void Notify((BoxCollider a, BoxCollider b) pair, string message)
        {
            pair.a.gameObject.SendMessage(message, pair.b);
            pair.b.gameObject.SendMessage(message, pair.a);
        }
    }
}
