// Stand-in for the Unity engine's physics: rigidbodies, upright capsule, sphere and box colliders, raycasts and
// collision events. Round colliders are treated as upright cylinders, boxes as axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public bool isKinematic;
        public bool useGravity = true;
        internal Vector3 force, lastPosition;
        internal bool tracked;

        public void AddForce(Vector3 f) => force += f;
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
    }

    public abstract class Collider : Component
    {
        public Vector3 center;
        internal abstract Vector3 Half { get; }
        internal virtual bool IsBox => false;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Half => new Vector3(radius, radius, radius);
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        internal override Vector3 Half => new Vector3(radius, height / 2, radius);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Half => size / 2;
        internal override bool IsBox => true;
    }

    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        internal Collision(Collider other) { collider = other; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float ContactOffset = 0.05f, Friction = 0.5f, SweepStep = 0.25f, Teleport = 5;

        sealed class Body
        {
            public Collider collider;
            public Rigidbody rb;
            public bool dynamic;
            public Vector3 c, h;
            /// <summary>
            /// localScale is never applied to the center or the size, while Unity scales a collider
            /// with its transform.
            /// </summary>
            public void Refresh() { c = collider.transform.position + collider.center; h = collider.Half; }
        }

        static List<(Collider, Collider)> contacts = new List<(Collider, Collider)>();

        static List<Body> Bodies() => Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>())
            .Select(c => { var rb = c.GetComponent<Rigidbody>(); var b = new Body { collider = c, rb = rb, dynamic = rb != null && !rb.isKinematic }; b.Refresh(); return b; })
            .ToList();

        // Separation test: true when a and b are within the contact offset; n pushes a out of b by depth.
        static bool Touch(Body a, Body b, out Vector3 n, out float depth)
        {
            n = Vector3.up; depth = 0;
            Vector3 d = a.c - b.c;
            if (Math.Abs(d.x) > a.h.x + b.h.x + ContactOffset || Math.Abs(d.y) > a.h.y + b.h.y + ContactOffset || Math.Abs(d.z) > a.h.z + b.h.z + ContactOffset)
                return false;
            float vertical = a.h.y + b.h.y - Math.Abs(d.y);
            float horizontal; Vector3 nh;
            if (a.collider.IsBox && b.collider.IsBox)
            {
                float px = a.h.x + b.h.x - Math.Abs(d.x), pz = a.h.z + b.h.z - Math.Abs(d.z);
                horizontal = Math.Min(px, pz);
                nh = px < pz ? new Vector3(Math.Sign(d.x), 0, 0) : new Vector3(0, 0, Math.Sign(d.z));
            }
            else if (!a.collider.IsBox && !b.collider.IsBox)
            {
                float dist = (float)Math.Sqrt(d.x * d.x + d.z * d.z);
                horizontal = a.h.x + b.h.x - dist;
                nh = dist > 1e-6f ? new Vector3(d.x / dist, 0, d.z / dist) : new Vector3(1, 0, 0);
            }
            else
            {
                Body round = a.collider.IsBox ? b : a, box = a.collider.IsBox ? a : b;
                horizontal = RoundToBox(round, box, out nh);
                if (round != a) nh = -nh;
            }
            if (vertical <= -ContactOffset || horizontal <= -ContactOffset) return false;
            if (vertical < horizontal) { n = new Vector3(0, d.y >= 0 ? 1 : -1, 0); depth = vertical; }
            else { n = nh; depth = horizontal; }
            return true;
        }

        static float RoundToBox(Body round, Body box, out Vector3 n)
        {
            float minX = box.c.x - box.h.x, maxX = box.c.x + box.h.x, minZ = box.c.z - box.h.z, maxZ = box.c.z + box.h.z;
            float dx = round.c.x - Math.Clamp(round.c.x, minX, maxX), dz = round.c.z - Math.Clamp(round.c.z, minZ, maxZ);
            float dist = (float)Math.Sqrt(dx * dx + dz * dz);
            if (dist > 1e-6f) { n = new Vector3(dx / dist, 0, dz / dist); return round.h.x - dist; }
            var faces = new[] { (round.c.x - minX, new Vector3(-1, 0, 0)), (maxX - round.c.x, new Vector3(1, 0, 0)), (round.c.z - minZ, new Vector3(0, 0, -1)), (maxZ - round.c.z, new Vector3(0, 0, 1)) };
            var nearest = faces.OrderBy(f => f.Item1).First();
            n = nearest.Item2;
            return round.h.x + nearest.Item1;
        }

        internal static void Step(float dt)
        {
            var bodies = Bodies();
            var moving = bodies.Where(b => b.dynamic).ToList();
            foreach (var b in moving)
            {
                var rb = b.rb; var t = rb.transform;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.velocity = (rb.velocity + rb.force / rb.mass * dt) * (1 / (1 + rb.drag * dt));
                rb.force = Vector3.zero;
                Vector3 start = rb.tracked && (t.position - rb.lastPosition).magnitude < Teleport ? rb.lastPosition : t.position;
                Vector3 target = t.position + rb.velocity * dt;
                // A fast body moves in short steps and stops where it first runs into something.
                int steps = Math.Max(1, (int)Math.Ceiling((target - start).magnitude / SweepStep));
                for (int k = 1; k <= steps; k++)
                {
                    t.position = Vector3.Lerp(start, target, k / (float)steps);
                    b.Refresh();
                    if (bodies.Any(o => o.collider.gameObject != b.collider.gameObject && Touch(b, o, out _, out float depth) && depth > 0.1f)) break;
                }
            }
            // Overlaps are settled from the bottom up: a body rests on what is below it, a light body gives way to a heavy one.
            for (int pass = 0; pass < 2; pass++)
                foreach (var a in moving.OrderBy(b => b.c.y))
                    foreach (var b in bodies)
                    {
                        if (a == b || a.collider.gameObject == b.collider.gameObject || !Touch(a, b, out var n, out var depth) || depth <= 0) continue;
                        float share = 1;
                        if (b.dynamic)
                        {
                            if (a.rb.mass > b.rb.mass || (a.rb.mass == b.rb.mass && n.y < -0.5f)) continue;
                            if (a.rb.mass == b.rb.mass && Math.Abs(n.y) < 0.5f) share = 0.5f;
                        }
                        a.rb.transform.position += n * (depth * share);
                        a.Refresh();
                        float vn = Vector3.Dot(a.rb.velocity, n);
                        if (vn >= 0) continue;
                        a.rb.velocity -= n * vn;
                        if (n.y > 0.5f)
                        {
                            var side = new Vector3(a.rb.velocity.x, 0, a.rb.velocity.z);
                            a.rb.velocity -= side.normalized * Math.Min(side.magnitude, -vn * Friction);
                        }
                    }
            // Pairs are kept in scene order, so callbacks come in the same order on every run.
            var now = new List<(Collider, Collider)>();
            for (int i = 0; i < bodies.Count; i++)
                for (int j = i + 1; j < bodies.Count; j++)
                    if ((bodies[i].dynamic || bodies[j].dynamic) && bodies[i].collider.gameObject != bodies[j].collider.gameObject && Touch(bodies[i], bodies[j], out _, out _))
                        now.Add((bodies[i].collider, bodies[j].collider));
            foreach (var b in bodies.Where(b => b.rb != null)) { b.rb.lastPosition = b.rb.transform.position; b.rb.tracked = true; }
            var before = contacts;
            var touching = new HashSet<(Collider, Collider)>(now);
            contacts = now;
            var had = new HashSet<(Collider, Collider)>(before);
            foreach (var pair in now) Send(pair, had.Contains(pair) ? "OnCollisionStay" : "OnCollisionEnter");
            foreach (var pair in before.Where(p => !touching.Contains(p))) Send(pair, "OnCollisionExit");
        }

        // Both sides hear of a pair, the second even when the first side's callback deactivated its object.
        static void Send((Collider a, Collider b) pair, string message)
        {
            if (!pair.a || !pair.b || !pair.a.gameObject.activeInHierarchy || !pair.b.gameObject.activeInHierarchy) return;
            foreach (var c in pair.a.gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.Call(c, message, new Collision(pair.b));
            foreach (var c in pair.b.gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.Call(c, message, new Collision(pair.a));
        }

        internal static void Reset() => contacts.Clear();

        // Only colliders whose object's layer is in the mask are hit; the default mask takes every layer.
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hit = default;
            float best = maxDistance;
            // The default mask of -1 also hits objects on layer 2, which Unity's default raycast
            // mask leaves out as Ignore Raycast.
            foreach (var b in Bodies().Where(b => (layerMask & 1 << b.collider.gameObject.layer) != 0))
            {
                float t = b.collider.IsBox ? RayBox(ray, b) : RayCylinder(ray, b);
                if (t >= 0 && t < best) { best = t; hit = new RaycastHit { collider = b.collider, distance = t, point = ray.origin + ray.direction * t }; }
            }
            return hit.collider != null;
        }

        static float RayBox(Ray r, Body b)
        {
            float near = 0, far = float.PositiveInfinity;
            float[] o = { r.origin.x - b.c.x, r.origin.y - b.c.y, r.origin.z - b.c.z }, d = { r.direction.x, r.direction.y, r.direction.z }, h = { b.h.x, b.h.y, b.h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (Math.Abs(o[i]) > h[i]) return -1; continue; }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
            }
            // A ray that starts inside a box hits it at distance 0 here, while Unity's raycasts do
            // not detect colliders that contain their origin.
            return near <= far ? near : -1;
        }

        static float RayCylinder(Ray r, Body b)
        {
            Vector3 o = r.origin - b.c, d = r.direction;
            float best = -1, radius = b.h.x;
            float qa = d.x * d.x + d.z * d.z, qb = 2 * (o.x * d.x + o.z * d.z), qc = o.x * o.x + o.z * o.z - radius * radius;
            float disc = qb * qb - 4 * qa * qc;
            if (qa > 1e-9f && disc >= 0)
            {
                float t = (-qb - (float)Math.Sqrt(disc)) / (2 * qa);
                if (t >= 0 && Math.Abs(o.y + t * d.y) <= b.h.y) best = t;
            }
            // A ray that starts inside a round collider still hits the cap it heads toward, where
            // Unity would report no hit for that collider.
            foreach (float cap in new[] { b.h.y, -b.h.y })
            {
                if (Math.Abs(d.y) < 1e-9f) break;
                float t = (cap - o.y) / d.y;
                Vector3 p = o + d * t;
                if (t >= 0 && p.x * p.x + p.z * p.z <= radius * radius && (best < 0 || t < best)) best = t;
            }
            return best;
        }
    }
}
