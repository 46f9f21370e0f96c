// Stand-in for Unity's 2D physics (not rebuilt): axis-aligned box colliders, bodies moved by their
// velocity that stop flush against solid colliders, trigger messages and circle queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>
        /// Boxes stay axis-aligned and unscaled here, while Unity's BoxCollider2D follows rotation
        /// and scale.
        /// </summary>
        internal Vector2 Min { get { return (Vector2)transform.position + offset - size * 0.5f; } }
        internal Vector2 Max { get { return (Vector2)transform.position + offset + size * 0.5f; } }

        internal bool Contains(Vector2 p)
        {
            return Min.x < p.x && p.x < Max.x && Min.y < p.y && p.y < Max.y;
        }

        internal bool Overlaps(Collider2D o)
        {
            return Min.x < o.Max.x && o.Min.x < Max.x && Min.y < o.Max.y && o.Min.y < Max.y;
        }
    }

    public class BoxCollider2D : Collider2D { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(Engine.layers, layerName); }
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static List<Collider2D> Active()
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Active().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0
                && new Vector2(Math.Max(Math.Max(c.Min.x - point.x, point.x - c.Max.x), 0),
                    Math.Max(Math.Max(c.Min.y - point.y, point.y - c.Max.y), 0)).sqrMagnitude <= radius * radius);
        }

        static float Clip(float move, float low, float high, float otherLow, float otherHigh)
        {
            if (move > 0 && otherLow >= high - 1e-4f) return Math.Min(move, otherLow - high);
            if (move < 0 && otherHigh <= low + 1e-4f) return Math.Max(move, otherHigh - low);
            return move;
        }

        internal static void Simulate()
        {
            List<Collider2D> all = Active();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // There is no gravity here; in Unity, a dynamic Rigidbody2D falls under gravity by
                // default.
                Vector2 move = body.velocity * Time.deltaTime;
                Collider2D own = body.collider2D;
                if (own && own.enabled && !own.isTrigger)
                    foreach (Collider2D c in all.Where(c => !c.isTrigger && c != own))
                    {
                        if (own.Min.y < c.Max.y && c.Min.y < own.Max.y)
                            move.x = Clip(move.x, own.Min.x, own.Max.x, c.Min.x, c.Max.x);
                        if (own.Min.x < c.Max.x && c.Min.x < own.Max.x)
                            move.y = Clip(move.y, own.Min.y, own.Max.y, c.Min.y, c.Max.y);
                    }
                body.transform.position += (Vector3)move;
            }

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].Overlaps(all[j]))
                        now.Add((all[i], all[j]));
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2))
                Tell(pair, "OnTriggerExit2D");
            foreach (var pair in now.Where(p => !touching.Contains(p)))
                Tell(pair, "OnTriggerEnter2D");
            touching = now;
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            Engine.SendAll(pair.a.gameObject, message, pair.b);
            Engine.SendAll(pair.b.gameObject, message, pair.a);
        }
    }
}
