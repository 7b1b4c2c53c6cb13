// Stand-in for the Unity engine's physics: gravity, rigidbodies and axis-aligned box colliders
// that stop a moving body from any side, with collision messages to both objects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        [SerializeField] private bool m_Enabled = true;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, transform.lossyScale); }
        }

        internal bool Solid
        {
            get { return m_Enabled && !isTrigger && gameObject.activeInHierarchy; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                // Rotation is ignored here, so the box only moves and scales. Unity's bounds
                // enclose the rotated box.
                return new Bounds(transform.TransformPoint(center), new Vector3(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y), System.Math.Abs(size.z * scale.z)));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        internal HashSet<Collider> m_Contacts = new HashSet<Collider>();

        public void MovePosition(Vector3 _position)
        {
            // This sets the position at once. Unity applies MovePosition during the next physics
            // step.
            transform.position = _position;
        }
    }

    public static class Physics
    {
        private const float c_Skin = 0.001f;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static List<Collider> s_Colliders = new List<Collider>();

        public static Collider[] OverlapBox(Vector3 _center, Vector3 _halfExtents, Quaternion _orientation, int _layerMask)
        {
            Bounds box = new Bounds(_center, _halfExtents * 2);
            // The orientation is ignored here, and colliders whose m_Enabled is false still count.
            // Unity rotates the query box and skips disabled colliders.
            return s_Colliders.Where(c => c.gameObject.activeInHierarchy && (_layerMask & (1 << c.gameObject.layer)) != 0 && Overlap(box, c.bounds, 0)).ToArray();
        }

        /// <summary>
        /// Moves each dynamic body one fixed step, axis by axis, stopping it at the first solid box
        /// in its way; then sends Enter, Stay and Exit for the boxes it touches.
        /// </summary>
        internal static void Simulate(float _dt)
        {
            foreach (Collider own in s_Colliders.ToList())
            {
                Rigidbody body = own.GetComponent<Rigidbody>();
                if (body != null && body.isKinematic)
                {
                    // A kinematic body moves only as its script sets it, so it keeps no velocity.
                    body.velocity = Vector3.zero;
                }
                // Trigger colliders are not Solid, so this step sends them nothing. Unity sends
                // OnTrigger messages for them.
                if (body == null || body.isKinematic || !own.Solid)
                {
                    continue;
                }
                if (body.useGravity)
                {
                    body.velocity += gravity * _dt;
                }
                List<Collider> others = s_Colliders.Where(c => c != own && c.Solid).ToList();
                bool rests = false;
                foreach (int axis in new[] { 1, 0, 2 })
                {
                    float step = body.velocity[axis] * _dt;
                    Bounds b = own.bounds;
                    bool hit = false;
                    foreach (Collider other in others)
                    {
                        Bounds o = other.bounds;
                        if (!OverlapExcept(b, o, axis))
                        {
                            continue;
                        }
                        if (step > 0 && o.min[axis] >= b.max[axis] - c_Skin && o.min[axis] < b.max[axis] + step)
                        {
                            step = System.Math.Max(0, o.min[axis] - b.max[axis]);
                            hit = true;
                        }
                        else if (step < 0 && o.max[axis] <= b.min[axis] + c_Skin && o.max[axis] > b.min[axis] + step)
                        {
                            step = System.Math.Min(0, o.max[axis] - b.min[axis]);
                            hit = true;
                        }
                    }
                    Vector3 move = Vector3.zero;
                    move[axis] = step;
                    body.transform.position += move;
                    if (hit)
                    {
                        rests |= axis == 1 && body.velocity.y < 0;
                        Vector3 v = body.velocity;
                        v[axis] = 0;
                        body.velocity = v;
                    }
                }
                if (rests)
                {
                    // Friction: a body that comes to rest on a box keeps no sliding speed.
                    body.velocity = Vector3.zero;
                }
                foreach (Collider other in others)
                {
                    PushOut(body, own, other);
                }
                HashSet<Collider> touching = new HashSet<Collider>(others.Where(c => Overlap(own.bounds, c.bounds, -c_Skin * 2)));
                foreach (Collider other in body.m_Contacts.Union(touching).ToList())
                {
                    string message = !body.m_Contacts.Contains(other) ? "OnCollisionEnter" : touching.Contains(other) ? "OnCollisionStay" : "OnCollisionExit";
                    Notify(own.gameObject, other.gameObject, message);
                    Notify(other.gameObject, own.gameObject, message);
                }
                body.m_Contacts = touching;
            }
        }

        /// <summary>
        /// A box that moved into the body (a moving tower) pushes it out along the shallowest
        /// axis.
        /// </summary>
        private static void PushOut(Rigidbody _body, Collider _own, Collider _other)
        {
            Bounds b = _own.bounds, o = _other.bounds;
            if (!Overlap(b, o, c_Skin))
            {
                return;
            }
            int best = 0;
            float bestDepth = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                float up = o.max[axis] - b.min[axis], down = b.max[axis] - o.min[axis];
                float depth = System.Math.Min(up, down);
                if (depth < bestDepth)
                {
                    bestDepth = depth;
                    best = axis;
                }
            }
            Vector3 move = Vector3.zero;
            move[best] = o.max[best] - b.min[best] < b.max[best] - o.min[best] ? o.max[best] - b.min[best] : o.min[best] - b.max[best];
            _body.transform.position += move;
            Vector3 v = _body.velocity;
            if (v[best] * move[best] < 0)
            {
                v[best] = 0;
                _body.velocity = v;
            }
        }

        private static void Notify(GameObject _target, GameObject _other, string _message)
        {
            Collision collision = new Collision { gameObject = _other };
            foreach (MonoBehaviour behaviour in _target.m_Components.OfType<MonoBehaviour>().ToList())
            {
                // Unity also sends collision messages to disabled behaviours. Here only enabled
                // ones receive them.
                if (behaviour.enabled)
                {
                    EngineLoop.Send(behaviour, _message, collision);
                }
            }
        }

        private static bool Overlap(Bounds _a, Bounds _b, float _margin)
        {
            for (int axis = 0; axis < 3; axis++)
            {
                if (_a.min[axis] >= _b.max[axis] - _margin || _b.min[axis] >= _a.max[axis] - _margin)
                {
                    return false;
                }
            }
            return true;
        }

        private static bool OverlapExcept(Bounds _a, Bounds _b, int _axis)
        {
            for (int axis = 0; axis < 3; axis++)
            {
                if (axis != _axis && (_a.min[axis] >= _b.max[axis] - c_Skin || _b.min[axis] >= _a.max[axis] - c_Skin))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
