// Stand-in for Unity's 2D physics as the prototype uses it: box colliders, a raycast that finds the
// box holding its origin, and trigger enter and exit messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Collider2D : Component {
        public bool isTrigger;
    }

    /// <summary>The box is the position ± size × scale / 2.</summary>
    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 Half => new Vector2(size.x * transform.lossyScale.x / 2, size.y * transform.lossyScale.y / 2);
    }

    public struct RaycastHit2D {
        public Collider2D collider;
    }

    public static class Physics2D {
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static BoxCollider2D[] Colliders() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<BoxCollider2D>()).ToArray();

        static bool Overlap(BoxCollider2D a, Vector2 center, Vector2 half) {
            Vector2 p = a.transform.position;
            return Mathf.Abs(p.x - center.x) <= a.Half.x + half.x && Mathf.Abs(p.y - center.y) <= a.Half.y + half.y;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
            return new RaycastHit2D { collider = Colliders().FirstOrDefault(c => Overlap(c, origin, new Vector2(0, 0))) };
        }

        /// <summary>
        /// Sends OnTriggerEnter2D and OnTriggerExit2D to both objects when an overlap with a trigger
        /// starts or ends.
        /// </summary>
        internal static void Step() {
            BoxCollider2D[] all = Colliders();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < all.Length; i++) {
                for (int j = i + 1; j < all.Length; j++) {
                    if ((all[i].isTrigger || all[j].isTrigger) && Overlap(all[i], all[j].transform.position, all[j].Half)) now.Add((all[i], all[j]));
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in now.Where(p => !touching.Contains(p))) {
                Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                Engine.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in touching.Where(p => !now.Contains(p))) {
                Engine.SendMessage(a.gameObject, "OnTriggerExit2D", b);
                Engine.SendMessage(b.gameObject, "OnTriggerExit2D", a);
            }
            touching = now;
        }
    }
}
