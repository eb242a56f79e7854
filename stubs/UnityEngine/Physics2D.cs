// Stand-in for the Unity engine's 2D physics: plain bodies, box and circle colliders, bounces off
// colliders of objects without a body, and the collision and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool isKinematic;

        /// <summary>Force mode: the force acts for one fixed step of 0.02 s.</summary>
        public void AddForce(Vector2 force)
        {
            velocity = new Vector2(velocity.x + force.x / mass * 0.02f, velocity.y + force.y / mass * 0.02f);
        }

        public void Sleep() { velocity = Vector2.zero; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        /// <summary>Scaled by the object's own local scale.</summary>
        public Vector2 size = Vector2.one;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        private const float Gravity = -9.81f;
        private static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Moves each body. One with a solid circle collider moves in steps shorter than half its
        /// radius and bounces off the colliders of objects without a body; a still body with a solid
        /// box collider hits the colliders it newly overlaps; any other body just moves.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            if (deltaTime <= 0f) return;
            var bodies = new List<Rigidbody2D>();
            var colliders = new List<Collider2D>();
            foreach (GameObject go in Engine.ActiveObjects())
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                // An object with a body adds none of its colliders to this list, so bodies never
                // collide with each other, whereas Unity collides two dynamic bodies.
                if (body != null) bodies.Add(body);
                else colliders.AddRange(go.components.OfType<Collider2D>());
            }
            contacts.RemoveWhere(pair => !Live(pair.Item1) || !Live(pair.Item2));
            foreach (Rigidbody2D body in bodies)
            {
                if (!Engine.Alive(body)) continue;
                Collider2D own = body.gameObject.components.OfType<Collider2D>().FirstOrDefault(c => c.enabled && !c.isTrigger);
                if (own is CircleCollider2D circle) MoveCircle(body, circle, colliders, deltaTime);
                else if (own is BoxCollider2D box) Touch(box, colliders, false);
                else if (!body.isKinematic)
                {
                    body.velocity = new Vector2(body.velocity.x, body.velocity.y + Gravity * body.gravityScale * deltaTime);
                    body.transform.position += (Vector3)body.velocity * deltaTime;
                }
            }
        }

        /// <summary>A box with no area (a burst brick shrunk to scale 0) takes no contact, as in Unity.</summary>
        private static bool Live(Collider2D c) =>
            Engine.Alive(c) && c.enabled && !(c is BoxCollider2D box && (box.size.x * box.transform.localScale.x == 0f || box.size.y * box.transform.localScale.y == 0f));

        private static void MoveCircle(Rigidbody2D body, CircleCollider2D circle, List<Collider2D> colliders, float deltaTime)
        {
            if (!body.isKinematic)
                body.velocity = new Vector2(body.velocity.x, body.velocity.y + Gravity * body.gravityScale * deltaTime);
            Vector3 velocity = body.velocity;
            int steps = Math.Max(1, (int)Math.Ceiling(velocity.magnitude * deltaTime / (circle.radius * 0.5f)));
            for (int i = 0; i < steps && Live(circle) && body.velocity != Vector2.zero; i++)
            {
                body.transform.position += (Vector3)body.velocity * (deltaTime / steps);
                Touch(circle, colliders, true);
            }
        }

        /// <summary>Handles the collider's overlaps: a new one sends the messages; a moving circle is pushed out and bounced.</summary>
        private static void Touch(Collider2D own, List<Collider2D> colliders, bool bounce)
        {
            Rigidbody2D body = own.GetComponent<Rigidbody2D>();
            foreach (Collider2D other in colliders)
            {
                if (!Live(own)) return;
                if (!Live(other)) continue;
                var pair = (own, other);
                if (!Overlap(own, other, out Vector3 normal, out float depth))
                {
                    // The pair is dropped from contacts without any exit message, whereas Unity
                    // sends OnCollisionExit2D or OnTriggerExit2D when a contact ends.
                    contacts.Remove(pair);
                    continue;
                }
                if (bounce && !other.isTrigger)
                {
                    own.transform.position += normal * (depth + 0.001f);
                    Vector3 v = body.velocity;
                    float dot = v.x * normal.x + v.y * normal.y;
                    // The normal part of the velocity is fully reversed, so a bounce loses no
                    // speed, whereas Unity's default material has zero bounciness and friction.
                    if (dot < 0f) body.velocity = v - normal * (2f * dot);
                    Collide(own, other);
                }
                else if (contacts.Add(pair))
                {
                    if (other.isTrigger)
                    {
                        Engine.SendToObject(own.gameObject, "OnTriggerEnter2D", other);
                        Engine.SendToObject(other.gameObject, "OnTriggerEnter2D", own);
                    }
                    else Collide(own, other);
                }
            }
        }

        private static void Collide(Collider2D a, Collider2D b)
        {
            Engine.SendToObject(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
            Engine.SendToObject(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
        }

        private static void Bounds(BoxCollider2D box, out Vector3 min, out Vector3 max)
        {
            // Only the object's own local scale sizes the box, and rotation is not applied,
            // whereas Unity uses the world scale and rotation.
            Vector3 scale = box.transform.localScale;
            var half = new Vector3(Math.Abs(box.size.x * scale.x) / 2f, Math.Abs(box.size.y * scale.y) / 2f);
            Vector3 center = box.transform.position;
            min = center - half;
            max = center + half;
        }

        /// <summary>The normal points from the other collider towards this one; depth is how far they overlap.</summary>
        private static bool Overlap(Collider2D own, Collider2D other, out Vector3 normal, out float depth)
        {
            normal = Vector3.zero;
            depth = 0f;
            if (own is CircleCollider2D circle)
            {
                Vector3 p = circle.transform.position;
                if (other is CircleCollider2D round)
                {
                    Vector3 d = p - round.transform.position;
                    d.z = 0f;
                    depth = circle.radius + round.radius - d.magnitude;
                    normal = d.magnitude > 0f ? d.normalized : Vector3.up;
                    return depth > 0f;
                }
                Bounds((BoxCollider2D)other, out Vector3 min, out Vector3 max);
                var closest = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y));
                var away = new Vector3(p.x - closest.x, p.y - closest.y);
                float distance = away.magnitude;
                if (distance > 1e-6f)
                {
                    normal = away / distance;
                    depth = circle.radius - distance;
                    return depth > 0f;
                }
                // The centre is inside the box: out through the nearest side.
                float[] gaps = { p.x - min.x, max.x - p.x, p.y - min.y, max.y - p.y };
                int side = Array.IndexOf(gaps, gaps.Min());
                normal = side == 0 ? Vector3.left : side == 1 ? -Vector3.left : side == 2 ? -Vector3.up : Vector3.up;
                depth = gaps[side] + circle.radius;
                return true;
            }
            Bounds((BoxCollider2D)own, out Vector3 boxMin, out Vector3 boxMax);
            if (other is CircleCollider2D target)
            {
                Vector3 c = target.transform.position;
                float dx = c.x - Mathf.Clamp(c.x, boxMin.x, boxMax.x), dy = c.y - Mathf.Clamp(c.y, boxMin.y, boxMax.y);
                return dx * dx + dy * dy < target.radius * target.radius;
            }
            Bounds((BoxCollider2D)other, out Vector3 otherMin, out Vector3 otherMax);
            return boxMin.x < otherMax.x && otherMin.x < boxMax.x && boxMin.y < otherMax.y && otherMin.y < boxMax.y;
        }
    }
}
