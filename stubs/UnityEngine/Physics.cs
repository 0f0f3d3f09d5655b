// Stand-in for the Unity engine's physics, camera and input: box colliders that report
// OnCollisionEnter when two enabled boxes begin to overlap, raycasts against them, a camera whose
// screen rays run along its forward axis, and the mouse button and touches the start sets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class BoxCollider : Behaviour
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The world-space box around the collider's corners.</summary>
        internal (Vector3 min, Vector3 max) Bounds()
        {
            var corners = Enumerable.Range(0, 8).Select(i => transform.TransformPoint(
                center.x + size.x * ((i & 1) - 0.5f), center.y + size.y * ((i >> 1 & 1) - 0.5f), center.z + size.z * ((i >> 2 & 1) - 0.5f))).ToList();
            return (new Vector3(corners.Min(c => c.x), corners.Min(c => c.y), corners.Min(c => c.z)),
                new Vector3(corners.Max(c => c.x), corners.Max(c => c.y), corners.Max(c => c.z)));
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        private static HashSet<(BoxCollider, BoxCollider)> _touching = new HashSet<(BoxCollider, BoxCollider)>();

        private static List<BoxCollider> Colliders() =>
            GameObject.Active<BoxCollider>().Where(c => c.enabled).ToList();

        /// <summary>After each fixed step: OnCollisionEnter for each pair of boxes that has begun to overlap.</summary>
        internal static void Step()
        {
            var boxes = Colliders().Select(c => (c, b: c.Bounds())).ToList();
            var touching = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, ab) = boxes[i];
                    var (b, bb) = boxes[j];
                    if (ab.min.x < bb.max.x && bb.min.x < ab.max.x && ab.min.y < bb.max.y && bb.min.y < ab.max.y &&
                        ab.min.z < bb.max.z && bb.min.z < ab.max.z && touching.Add((a, b)) && !_touching.Contains((a, b)))
                    {
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            }
            _touching = touching;
        }

        /// <summary>The nearest enabled box that the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            var nearest = float.MaxValue;
            foreach (var collider in Colliders())
            {
                var (min, max) = collider.Bounds();
                float enter = 0, exit = float.MaxValue;
                foreach (var (o, d, lo, hi) in new[] { (ray.origin.x, ray.direction.x, min.x, max.x),
                    (ray.origin.y, ray.direction.y, min.y, max.y), (ray.origin.z, ray.direction.z, min.z, max.z) })
                {
                    if (Math.Abs(d) < 1e-6f)
                    {
                        exit = o < lo || o > hi ? -1 : exit;
                        continue;
                    }
                    var t1 = (lo - o) / d;
                    var t2 = (hi - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hit.transform = collider.transform;
                }
            }
            return hit.transform != null;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object.</summary>
        public static Camera main => GameObject.Active<Camera>().FirstOrDefault(c => c.enabled);

        /// <summary>A ray along the camera's forward axis from its position moved 0.01 unit per pixel.</summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray
        {
            origin = transform.position + transform.rotation * new Vector3(position.x * 0.01f, position.y * 0.01f, 0),
            direction = transform.forward,
        };
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        internal static bool mouseButton;
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static bool GetMouseButton(int button) => button == 0 && mouseButton;
    }
}
