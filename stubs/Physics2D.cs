// Stand-in for the Unity engine, not Unity's code: 2D physics on axis-aligned boxes. Bodies move by
// their velocity and fall by gravity; colliders without a body (ground, walls) stop them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float linearVelocityX { get => linearVelocity.x; set => linearVelocity.x = value; }
        public float linearVelocityY { get => linearVelocity.y; set => linearVelocity.y = value; }

        /// <summary>
        /// Does nothing here; in Unity it wakes a sleeping body, and this stub never puts bodies to
        /// sleep.
        /// </summary>
        public void WakeUp() { }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
        internal abstract Vector2 boxSize { get; }
        /// <summary>
        /// These bounds ignore the transform's scale and rotation, which Unity's BoxCollider2D
        /// bounds take into account.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position + (Vector3)offset, boxSize);
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 boxSize => size;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        const float gravity = 9.81f, skin = 1e-4f;

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => Colliders(layerMask).FirstOrDefault(c =>
        {
            Bounds b = c.bounds;
            float dx = point.x - Math.Clamp(point.x, b.min.x, b.max.x), dy = point.y - Math.Clamp(point.y, b.min.y, b.max.y);
            return dx * dx + dy * dy <= radius * radius;
        });

        /// <summary>
        /// The angle is ignored here, so the box is never rotated as it is in Unity.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle) =>
            Colliders(~0).Where(c => Overlaps(new Bounds(point, size), c.bounds)).ToArray();

        /// <summary>The nearest collider that the ray meets within distance; one it starts inside counts.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            float length = Vector2.Distance(direction, new Vector2(0, 0));
            Vector2 d = direction * (1 / length);
            var hit = new RaycastHit2D();
            foreach (var c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                float near = 0, far = distance;
                if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far) || near > far) continue;
                hit.collider = c;
                distance = near;
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-6f) return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return true;
        }

        /// <summary>One fixed step: bodies move and are stopped by solid colliders, then every trigger
        /// tells its object's behaviours what it overlaps.</summary>
        internal static void Step(float dt)
        {
            var colliders = Colliders(~0);
            var solids = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList();
            foreach (var body in Engine.Live<Rigidbody2D>().ToList())
            {
                body.linearVelocityY -= gravity * dt;
                Collider2D own = body.GetComponent<Collider2D>();
                if (own != null && (own.isTrigger || !own.enabled)) own = null;
                Move(body, own, solids, true, body.linearVelocityX * dt);
                Move(body, own, solids, false, body.linearVelocityY * dt);
            }
            // Only the trigger's own behaviours get OnTriggerStay2D here; Unity also sends it to
            // the object of the other collider.
            foreach (var trigger in colliders.Where(c => c.isTrigger))
                foreach (var other in colliders.Where(o => o != trigger && Overlaps(trigger.bounds, o.bounds)))
                    foreach (var behaviour in trigger.gameObject.components.OfType<MonoBehaviour>().Where(b => !b.destroyed))
                        Engine.Send(behaviour, "OnTriggerStay2D", other);
        }

        static void Move(Rigidbody2D body, Collider2D own, List<Collider2D> solids, bool horizontal, float distance)
        {
            body.transform.position += horizontal ? new Vector3(distance, 0) : new Vector3(0, distance);
            if (own == null) return;
            foreach (var solid in solids)
            {
                Bounds a = own.bounds, b = solid.bounds;
                if (!Overlaps(a, b)) continue;
                if (horizontal)
                {
                    body.transform.position += new Vector3(a.center.x < b.center.x ? b.min.x - a.max.x : b.max.x - a.min.x, 0);
                    body.linearVelocityX = 0;
                }
                else
                {
                    body.transform.position += new Vector3(0, a.center.y < b.center.y ? b.min.y - a.max.y : b.max.y - a.min.y);
                    body.linearVelocityY = 0;
                }
            }
        }

        static bool Overlaps(Bounds a, Bounds b) =>
            a.min.x < b.max.x - skin && a.max.x > b.min.x + skin && a.min.y < b.max.y - skin && a.max.y > b.min.y + skin;

        static List<Collider2D> Colliders(int layerMask) =>
            Engine.Live<Collider2D>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0).ToList();
    }
}
