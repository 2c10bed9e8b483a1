// Stand-in for Unity's 2D physics: bodies integrate velocity, gravity (0, -9.81), forces and
// torque each step. There is no collision detection: the host sends contacts as messages.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4 }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, mass = 1, gravityScale = 1;
        public RigidbodyConstraints2D constraints;
        RigidbodyType2D type;
        Vector2 force;
        float torque;

        // A static body has no velocity or spin.
        public RigidbodyType2D bodyType
        {
            get => type;
            set
            {
                type = value;
                if (value == RigidbodyType2D.Static) (velocity, angularVelocity) = (Vector2.zero, 0);
            }
        }

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public void AddForce(Vector2 force) => this.force += force;
        public void AddTorque(float torque) => this.torque += torque;
        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            var r = position - (Vector2)transform.position;
            this.force += force;
            torque += r.x * force.y - r.y * force.x;
        }

        internal void Step(float dt)
        {
            bool frozen = (constraints & RigidbodyConstraints2D.FreezeRotation) != 0;
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += (new Vector2(0, -9.81f) * gravityScale + force / mass) * dt;
                // A unit disc: inertia mass / 2; angular velocity is in degrees per second.
                angularVelocity += torque / (mass / 2) * Mathf.Rad2Deg * dt;
            }
            force = Vector2.zero;
            torque = 0;
            if (frozen) angularVelocity = 0;
            if (bodyType == RigidbodyType2D.Static) return;
            transform.position += (Vector3)(velocity * dt);
            transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }
    public sealed class BoxCollider2D : Collider2D { }
    public sealed class PolygonCollider2D : Collider2D { }

    public sealed class PlatformEffector2D : Behaviour
    {
        public float rotationalOffset;
    }

    /// <summary>
    /// This stub is empty. Unity's SpringJoint2D pulls two bodies together like a spring, while
    /// this one can only be switched on and off through enabled.
    /// </summary>
    public sealed class SpringJoint2D : Behaviour { }

    // What the host sends with OnCollisionEnter2D/Stay2D/Exit2D.
    public sealed class Collision2D
    {
        public Collision2D(GameObject other, Vector2 relativeVelocity)
        {
            gameObject = other;
            collider = other.GetComponent<Collider2D>();
            this.relativeVelocity = relativeVelocity;
        }
        public GameObject gameObject { get; }
        public Collider2D collider { get; }
        public Vector2 relativeVelocity { get; }
    }
}
