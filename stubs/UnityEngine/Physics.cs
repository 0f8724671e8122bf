// Stand-in for Unity's 2D physics, not Box2D: bodies move by their velocity, boxes overlap with no solid
// response, and trigger messages go out when an overlap begins or ends.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal Vector2? target;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        public void MovePosition(Vector2 position)
        {
            target = position;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 Box => new Vector2(size.x * transform.localScale.x, size.y * transform.localScale.y);

        internal bool Overlaps(Vector2 center, Vector2 box)
        {
            Vector2 gap = center - (Vector2)transform.position;
            return Math.Abs(gap.x) * 2 < box.x + Box.x && Math.Abs(gap.y) * 2 < box.y + Box.y;
        }
    }

    public static class Physics2D
    {
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            return Live().Where(c => ((1 << c.gameObject.layer) & layerMask) != 0 && c.Overlaps(point, size)).ToArray();
        }

        internal static void Clear()
        {
            touching.Clear();
        }

        internal static void Simulate(float step)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.position = body.target ?? body.position + body.velocity * step;
                body.target = null;
            }
            BoxCollider2D[] live = Live();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < live.Length; i++)
            {
                for (int j = i + 1; j < live.Length; j++)
                {
                    BoxCollider2D a = live[i], b = live[j];
                    bool body = a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null;
                    if ((a.isTrigger || b.isTrigger) && body && a.Overlaps(b.transform.position, b.Box))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in now.Except(touching).ToArray())
            {
                Host.Tell(a.gameObject, "OnTriggerEnter2D", b);
                Host.Tell(b.gameObject, "OnTriggerEnter2D", a);
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in touching.Except(now).ToArray())
            {
                Host.Tell(a.gameObject, "OnTriggerExit2D", b);
                Host.Tell(b.gameObject, "OnTriggerExit2D", a);
            }
            touching = now;
        }

        private static BoxCollider2D[] Live()
        {
            return Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled).ToArray();
        }
    }
}
