// Stand-in for the Unity engine: physics queries over the plain shapes of the enabled colliders
// (boxes, spheres, upright capsules), trigger and collision messages once a frame, Rigidbody as
// kept state and CharacterController standing on the ground plane y = 0. No simulation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum QueryTriggerInteraction
	{
		UseGlobal = 0,
		Ignore = 1,
		Collide = 2
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Below = 4
	}

	public struct RaycastHit
	{
		internal Vector3 m_Point;
		internal Vector3 m_Normal;
		internal float m_Distance;
		internal Collider m_Collider;

		public Vector3 point
		{
			get { return m_Point; }
		}

		public Vector3 normal
		{
			get { return m_Normal; }
		}

		public float distance
		{
			get { return m_Distance; }
		}

		public Collider collider
		{
			get { return m_Collider; }
		}

		public Transform transform
		{
			get { return m_Collider != null ? m_Collider.transform : null; }
		}
	}

	public class Collision
	{
		private readonly Collider other;

		internal Collision(Collider other)
		{
			this.other = other;
		}

		public Collider collider
		{
			get { return other; }
		}
	}

	/// <summary>A collider with no shape of its own stands for its object's box of size one.</summary>
	public class Collider : Behaviour
	{
		[SerializeField]
		private bool m_IsTrigger;

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}

		/// <summary>The world box around the collider's shape.</summary>
		public Bounds bounds
		{
			get
			{
				// This stub computes the box even for a disabled collider or an inactive object,
				// while Unity gives an empty bounding box in those cases.
				Shape shape = WorldShape();
				if (shape.isBox)
				{
					Vector3 x = shape.rotation * new Vector3(shape.half.x, 0f, 0f);
					Vector3 y = shape.rotation * new Vector3(0f, shape.half.y, 0f);
					Vector3 z = shape.rotation * new Vector3(0f, 0f, shape.half.z);
					Vector3 extents = Shape.Abs(x) + Shape.Abs(y) + Shape.Abs(z);
					return new Bounds(shape.center, extents * 2f);
				}
				Vector3 r = new Vector3(shape.radius, shape.radius, shape.radius);
				Vector3 span = Shape.Abs(shape.b - shape.a);
				return new Bounds((shape.a + shape.b) * 0.5f, span + r * 2f);
			}
		}

		internal virtual Shape WorldShape()
		{
			return Shape.Box(transform.position, transform.rotation, Shape.Abs(transform.lossyScale) * 0.5f);
		}

		internal override void OnEngineEnable()
		{
			Contacts.Watch();
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField]
		private Vector3 m_Center;

		[SerializeField]
		private Vector3 m_Size = Vector3.one;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		internal override Shape WorldShape()
		{
			return Shape.Box(transform.TransformPoint(m_Center), transform.rotation, Vector3.Scale(Shape.Abs(transform.lossyScale), Shape.Abs(m_Size)) * 0.5f);
		}
	}

	public class SphereCollider : Collider
	{
		[SerializeField]
		private Vector3 m_Center;

		[SerializeField]
		private float m_Radius = 0.5f;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		internal override Shape WorldShape()
		{
			Vector3 s = Shape.Abs(transform.lossyScale);
			Vector3 c = transform.TransformPoint(m_Center);
			return Shape.Capsule(c, c, Math.Abs(m_Radius) * Math.Max(s.x, Math.Max(s.y, s.z)));
		}
	}

	/// <summary>Moves its object and stands it on the ground plane y = 0; its shape is an upright capsule.</summary>
	public class CharacterController : Collider
	{
		[SerializeField]
		private float m_Height = 2f;

		[SerializeField]
		private float m_Radius = 0.5f;

		[SerializeField]
		private Vector3 m_Center;

		private bool grounded;

		private Vector3 velocityValue;

		public float height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public bool isGrounded
		{
			get { return grounded; }
		}

		/// <summary>The speed of the last move: its displacement over the frame's time.</summary>
		public Vector3 velocity
		{
			get { return velocityValue; }
		}

		public CollisionFlags Move(Vector3 motion)
		{
			if (!isOn)
			{
				Debug.LogWarning("CharacterController.Move called on inactive controller");
				return CollisionFlags.None;
			}
			Vector3 start = transform.position;
			// In this stub the object moves by the whole motion whatever colliders are in the way,
			// and only the plane y = 0 stops it. Unity's controller is stopped by scene colliders
			// and slides along them, and can report side and above contacts as well.
			transform.position = start + motion;
			float bottom = WorldCenter().y - WorldHeight() * 0.5f;
			grounded = bottom <= 0f;
			if (grounded)
			{
				transform.position = transform.position + new Vector3(0f, -bottom, 0f);
			}
			velocityValue = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
			return grounded ? CollisionFlags.Below : CollisionFlags.None;
		}

		private Vector3 WorldCenter()
		{
			return transform.TransformPoint(m_Center);
		}

		private float WorldRadius()
		{
			Vector3 s = Shape.Abs(transform.lossyScale);
			return Math.Abs(m_Radius) * Math.Max(s.x, s.z);
		}

		private float WorldHeight()
		{
			return Math.Max(Math.Abs(m_Height * transform.lossyScale.y), 2f * WorldRadius());
		}

		internal override Shape WorldShape()
		{
			float r = WorldRadius();
			Vector3 half = Vector3.up * (WorldHeight() * 0.5f - r);
			Vector3 c = WorldCenter();
			return Shape.Capsule(c - half, c + half, r);
		}
	}

	/// <summary>Kept state: velocities and the kinematic flag. Forces change the velocity; nothing integrates it.</summary>
	public class Rigidbody : Component
	{
		[SerializeField]
		private bool m_IsKinematic;

		private Vector3 velocityValue;

		private Vector3 angularVelocityValue;

		public bool isKinematic
		{
			get { return m_IsKinematic; }
			set { m_IsKinematic = value; }
		}

		public Vector3 velocity
		{
			get { return velocityValue; }
			set { velocityValue = value; }
		}

		public Vector3 angularVelocity
		{
			get { return angularVelocityValue; }
			set { angularVelocityValue = value; }
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void MovePosition(Vector3 target)
		{
			// In this stub the transform moves at once, while Unity applies MovePosition during
			// the next physics step.
			transform.position = target;
		}

		public void MoveRotation(Quaternion target)
		{
			transform.rotation = target;
		}

		/// <summary>A force on a body of unit mass over one fixed step; a kinematic body takes no force.</summary>
		public void AddForce(float x, float y, float z)
		{
			if (!m_IsKinematic)
			{
				// In this stub the velocity changes at once, while Unity gathers the force and
				// changes the velocity only in the next physics step.
				velocityValue += new Vector3(x, y, z) * Time.fixedDeltaTime;
			}
		}
	}

	public static class Physics
	{
		internal const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<RaycastHit> hits = Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction);
			hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
			return hits.Count > 0;
		}

		public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<RaycastHit> hits = Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction);
			int count = Math.Min(hits.Count, results.Length);
			hits.CopyTo(0, results, 0, count);
			return count;
		}

		public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return RaycastNonAlloc(ray.origin, ray.direction, results, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<RaycastHit> hits = Cast(origin, direction, Math.Max(radius, 0f), maxDistance, layerMask, queryTriggerInteraction);
			hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
			return hits.Count > 0;
		}

		public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation, int layerMask = Physics.AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<Collider> found = Overlap(Shape.Box(center, orientation, Shape.Abs(halfExtents)), layerMask, queryTriggerInteraction);
			int count = Math.Min(found.Count, results.Length);
			found.CopyTo(0, results, 0, count);
			return count;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = Physics.AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Overlap(Shape.Capsule(position, position, Math.Abs(radius)), layerMask, queryTriggerInteraction).ToArray();
		}

		internal const int AllLayers = ~0;

		/// <summary>The enabled colliders of the live scene that a query with this mask and trigger rule tests.</summary>
		private static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction triggers)
		{
			foreach (Collider c in Contacts.LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				// In this stub UseGlobal always acts as Collide, while Unity follows
				// Physics.queriesHitTriggers, which is true by default.
				if (c.isTrigger && triggers == QueryTriggerInteraction.Ignore)
				{
					continue;
				}
				yield return c;
			}
		}

		/// <summary>Sweeps a sphere (a ray when the radius is 0) and gives the hits nearest first;
		/// colliders the sweep starts inside are not hit.</summary>
		private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction triggers)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (direction.sqrMagnitude == 0f || maxDistance < 0f)
			{
				return hits;
			}
			Vector3 dir = direction.normalized;
			foreach (Collider c in Candidates(layerMask, triggers))
			{
				// In this stub a box is grown by the radius on each axis, keeping its square edges
				// and corners. So near those edges and corners a sphere cast hits earlier, or hits
				// where Unity's exact rounded sweep would miss.
				Shape shape = c.WorldShape().Inflated(radius);
				float t;
				Vector3 normal;
				if (shape.Intersect(origin, dir, out t, out normal) && t <= maxDistance)
				{
					hits.Add(new RaycastHit
					{
						m_Point = origin + dir * t - normal * radius,
						m_Normal = normal,
						m_Distance = t,
						m_Collider = c
					});
				}
			}
			return hits.OrderBy(h => h.m_Distance).ToList();
		}

		private static List<Collider> Overlap(Shape query, int layerMask, QueryTriggerInteraction triggers)
		{
			return Candidates(layerMask, triggers).Where(c => Shape.Overlap(query, c.WorldShape())).ToList();
		}
	}

	/// <summary>Trigger and collision messages: once a frame after Update, the pairs that have
	/// started touching get OnTriggerEnter / OnCollisionEnter and the pairs that have stopped
	/// touching get OnTriggerExit, on the scripts of both objects (disabled scripts too, as the
	/// engine does). A pair needs a moving body: a CharacterController or a collider with a
	/// Rigidbody; with a trigger that is enough, two solid colliders need a non-kinematic Rigidbody.
	/// Colliders of one object or one body do not touch each other.</summary>
	internal static class Contacts
	{
		private static Dictionary<(int, int), Pair> touching = new Dictionary<(int, int), Pair>();

		internal static void Watch()
		{
			EnginePlayer.AfterUpdate -= Step;
			EnginePlayer.AfterUpdate += Step;
		}

		internal static List<Collider> LiveColliders()
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in EnginePlayer.SceneObjects())
			{
				foreach (Component c in go.components)
				{
					Collider collider = c as Collider;
					if (collider != null && collider.isOn && !collider.destroyed)
					{
						found.Add(collider);
					}
				}
			}
			return found;
		}

		private static Rigidbody Body(Collider c)
		{
			return c.attachedRigidbody;
		}

		private static bool Moves(Collider c, Rigidbody body)
		{
			return c is CharacterController || body != null;
		}

		/// <summary>
		/// This stub tests the overlap of current positions once a frame after Update, while Unity
		/// finds contacts in its physics step, which follows FixedUpdate, comes before Update and
		/// can run zero or several times a frame.
		/// </summary>
		private static void Step()
		{
			List<Collider> live = LiveColliders();
			Rigidbody[] bodies = live.Select(Body).ToArray();
			Shape[] shapes = live.Select(c => c.WorldShape()).ToArray();
			Dictionary<(int, int), Pair> now = new Dictionary<(int, int), Pair>();
			for (int i = 0; i < live.Count; i++)
			{
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i];
					Collider b = live[j];
					if (!Moves(a, bodies[i]) && !Moves(b, bodies[j]))
					{
						continue;
					}
					if (a.gameObject == b.gameObject || (bodies[i] != null && bodies[i] == bodies[j]))
					{
						continue;
					}
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !Dynamic(bodies[i]) && !Dynamic(bodies[j]))
					{
						continue;
					}
					if (Shape.Overlap(shapes[i], shapes[j]))
					{
						int x = a.GetInstanceID();
						int y = b.GetInstanceID();
						now[(Math.Min(x, y), Math.Max(x, y))] = new Pair { a = a, b = b, trigger = trigger };
					}
				}
			}
			Dictionary<(int, int), Pair> before = touching;
			touching = now;
			foreach (KeyValuePair<(int, int), Pair> p in before)
			{
				if (p.Value.trigger && !now.ContainsKey(p.Key) && p.Value.a.isOn && p.Value.b.isOn)
				{
					Tell(p.Value, "OnTriggerExit");
				}
			}
			// In this stub only new pairs and trigger exits get messages, while Unity also sends
			// OnTriggerStay and OnCollisionStay while a pair keeps touching and OnCollisionExit
			// when solid colliders part.
			foreach (KeyValuePair<(int, int), Pair> p in now)
			{
				if (!before.ContainsKey(p.Key))
				{
					Tell(p.Value, p.Value.trigger ? "OnTriggerEnter" : "OnCollisionEnter");
				}
			}
		}

		private static bool Dynamic(Rigidbody body)
		{
			return body != null && !body.isKinematic;
		}

		private static void Tell(Pair pair, string message)
		{
			Send(pair.a, pair.b, message);
			Send(pair.b, pair.a, message);
		}

		/// <summary>Sends to the scripts on the collider's object, and on its body's object when that is another.</summary>
		private static void Send(Collider to, Collider other, string message)
		{
			if (to.destroyed || other.destroyed)
			{
				return;
			}
			object argument = message == "OnCollisionEnter" ? (object)new Collision(other) : other;
			List<GameObject> receivers = new List<GameObject> { to.gameObject };
			Rigidbody body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject)
			{
				receivers.Add(body.gameObject);
			}
			foreach (GameObject go in receivers)
			{
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				{
					if (!b.destroyed)
					{
						b.Send(message, argument);
					}
				}
			}
		}

		private class Pair
		{
			public Collider a;
			public Collider b;
			public bool trigger;
		}
	}

	/// <summary>A plain shape in world space: an oriented box, or a capsule (a sphere when its ends meet).</summary>
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}
	}

	internal struct Shape
	{
		internal bool isBox;
		internal Vector3 center;
		internal Quaternion rotation;
		internal Vector3 half;
		internal Vector3 a;
		internal Vector3 b;
		internal float radius;

		internal static Shape Box(Vector3 center, Quaternion rotation, Vector3 half)
		{
			return new Shape { isBox = true, center = center, rotation = rotation, half = half };
		}

		internal static Shape Capsule(Vector3 a, Vector3 b, float radius)
		{
			return new Shape { a = a, b = b, radius = radius };
		}

		internal static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		}

		/// <summary>The shape grown by r all round (a box grows by r on each axis).</summary>
		internal Shape Inflated(float r)
		{
			Shape s = this;
			if (isBox)
			{
				s.half = half + new Vector3(r, r, r);
			}
			else
			{
				s.radius = radius + r;
			}
			return s;
		}

		private Vector3 ToLocal(Vector3 p)
		{
			return Quaternion.Inverse(rotation) * (p - center);
		}

		/// <summary>Where a ray from outside first enters the shape; a ray starting inside does not hit.</summary>
		internal bool Intersect(Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
		{
			return isBox ? IntersectBox(origin, dir, out t, out normal) : IntersectCapsule(origin, dir, out t, out normal);
		}

		private bool IntersectBox(Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = Vector3.zero;
			Vector3 o = ToLocal(origin);
			Vector3 d = Quaternion.Inverse(rotation) * dir;
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			int axis = -1;
			float sign = 0f;
			for (int i = 0; i < 3; i++)
			{
				float oi = Get(o, i);
				float di = Get(d, i);
				float hi = Get(half, i);
				if (Math.Abs(di) < 1e-9f)
				{
					if (Math.Abs(oi) > hi)
					{
						return false;
					}
					continue;
				}
				float t1 = (-hi - oi) / di;
				float t2 = (hi - oi) / di;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > near)
				{
					near = t1;
					axis = i;
					sign = di > 0f ? -1f : 1f;
				}
				far = Math.Min(far, t2);
			}
			if (axis < 0 || near > far || near < 0f)
			{
				return false;
			}
			t = near;
			Vector3 local = Vector3.zero;
			local = Set(local, axis, sign);
			normal = rotation * local;
			return true;
		}

		private bool IntersectCapsule(Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = Vector3.zero;
			if ((origin - ClosestOnSegment(a, b, origin)).sqrMagnitude <= radius * radius)
			{
				return false;
			}
			float best = float.PositiveInfinity;
			float hit;
			if (RaySphere(origin, dir, a, radius, out hit))
			{
				best = Math.Min(best, hit);
			}
			if (RaySphere(origin, dir, b, radius, out hit))
			{
				best = Math.Min(best, hit);
			}
			Vector3 axis = b - a;
			float length = axis.magnitude;
			if (length > 1e-6f)
			{
				Vector3 u = axis / length;
				Vector3 w = origin - a;
				Vector3 wp = w - u * Vector3.Dot(w, u);
				Vector3 dp = dir - u * Vector3.Dot(dir, u);
				float qa = Vector3.Dot(dp, dp);
				float qb = 2f * Vector3.Dot(wp, dp);
				float qc = Vector3.Dot(wp, wp) - radius * radius;
				float disc = qb * qb - 4f * qa * qc;
				if (qa > 1e-12f && disc >= 0f)
				{
					float root = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
					float along = Vector3.Dot(w + dir * root, u);
					if (root >= 0f && along >= 0f && along <= length)
					{
						best = Math.Min(best, root);
					}
				}
			}
			if (float.IsPositiveInfinity(best))
			{
				return false;
			}
			t = best;
			Vector3 p = origin + dir * t;
			normal = (p - ClosestOnSegment(a, b, p)).normalized;
			return true;
		}

		private static bool RaySphere(Vector3 origin, Vector3 dir, Vector3 c, float r, out float t)
		{
			Vector3 w = origin - c;
			float half = Vector3.Dot(w, dir);
			float disc = half * half - (Vector3.Dot(w, w) - r * r);
			t = disc >= 0f ? -half - (float)Math.Sqrt(disc) : -1f;
			return t >= 0f;
		}

		internal static bool Overlap(Shape x, Shape y)
		{
			if (x.isBox && y.isBox)
			{
				return BoxesOverlap(x, y);
			}
			if (x.isBox)
			{
				return x.SegmentDistance(y.a, y.b) <= y.radius;
			}
			if (y.isBox)
			{
				return y.SegmentDistance(x.a, x.b) <= x.radius;
			}
			float r = x.radius + y.radius;
			return SegmentsDistanceSquared(x.a, x.b, y.a, y.b) <= r * r;
		}

		/// <summary>Distance from a box to a segment; the distance along the segment is convex, so a ternary search finds it.</summary>
		private float SegmentDistance(Vector3 p, Vector3 q)
		{
			Vector3 lp = ToLocal(p);
			Vector3 lq = ToLocal(q);
			float lo = 0f;
			float hi = 1f;
			for (int i = 0; i < 60; i++)
			{
				float m1 = lo + (hi - lo) / 3f;
				float m2 = hi - (hi - lo) / 3f;
				if (LocalDistance(lp + (lq - lp) * m1) <= LocalDistance(lp + (lq - lp) * m2))
				{
					hi = m2;
				}
				else
				{
					lo = m1;
				}
			}
			return Math.Min(LocalDistance(lp + (lq - lp) * ((lo + hi) * 0.5f)), Math.Min(LocalDistance(lp), LocalDistance(lq)));
		}

		private float LocalDistance(Vector3 p)
		{
			Vector3 outside = new Vector3(
				Math.Max(Math.Abs(p.x) - half.x, 0f),
				Math.Max(Math.Abs(p.y) - half.y, 0f),
				Math.Max(Math.Abs(p.z) - half.z, 0f));
			return outside.magnitude;
		}

		/// <summary>Separating axes: the three axes of each box and their nine cross products.</summary>
		private static bool BoxesOverlap(Shape x, Shape y)
		{
			Vector3[] ax = { x.rotation * Vector3.right, x.rotation * Vector3.up, x.rotation * Vector3.forward };
			Vector3[] ay = { y.rotation * Vector3.right, y.rotation * Vector3.up, y.rotation * Vector3.forward };
			List<Vector3> axes = new List<Vector3>(ax.Concat(ay));
			foreach (Vector3 u in ax)
			{
				foreach (Vector3 v in ay)
				{
					Vector3 c = Vector3.Cross(u, v);
					if (c.sqrMagnitude > 1e-10f)
					{
						axes.Add(c.normalized);
					}
				}
			}
			Vector3 between = y.center - x.center;
			foreach (Vector3 l in axes)
			{
				float rx = Math.Abs(x.half.x * Vector3.Dot(ax[0], l)) + Math.Abs(x.half.y * Vector3.Dot(ax[1], l)) + Math.Abs(x.half.z * Vector3.Dot(ax[2], l));
				float ry = Math.Abs(y.half.x * Vector3.Dot(ay[0], l)) + Math.Abs(y.half.y * Vector3.Dot(ay[1], l)) + Math.Abs(y.half.z * Vector3.Dot(ay[2], l));
				if (Math.Abs(Vector3.Dot(between, l)) > rx + ry)
				{
					return false;
				}
			}
			return true;
		}

		private static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float length = ab.sqrMagnitude;
			if (length < 1e-12f)
			{
				return a;
			}
			float s = Math.Max(0f, Math.Min(1f, Vector3.Dot(p - a, ab) / length));
			return a + ab * s;
		}

		/// <summary>The squared distance between the closest points of two segments.</summary>
		private static float SegmentsDistanceSquared(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
		{
			Vector3 d1 = q1 - p1;
			Vector3 d2 = q2 - p2;
			Vector3 r = p1 - p2;
			float a = Vector3.Dot(d1, d1);
			float e = Vector3.Dot(d2, d2);
			float f = Vector3.Dot(d2, r);
			float s;
			float t;
			if (a < 1e-12f && e < 1e-12f)
			{
				return r.sqrMagnitude;
			}
			if (a < 1e-12f)
			{
				s = 0f;
				t = Clamp01(f / e);
			}
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e < 1e-12f)
				{
					t = 0f;
					s = Clamp01(-c / a);
				}
				else
				{
					float b = Vector3.Dot(d1, d2);
					float denom = a * e - b * b;
					s = denom > 1e-12f ? Clamp01((b * f - c * e) / denom) : 0f;
					t = (b * s + f) / e;
					if (t < 0f)
					{
						t = 0f;
						s = Clamp01(-c / a);
					}
					else if (t > 1f)
					{
						t = 1f;
						s = Clamp01((b - c) / a);
					}
				}
			}
			return ((p1 + d1 * s) - (p2 + d2 * t)).sqrMagnitude;
		}

		private static float Clamp01(float v)
		{
			return Math.Max(0f, Math.Min(1f, v));
		}

		private static float Get(Vector3 v, int i)
		{
			return i == 0 ? v.x : (i == 1 ? v.y : v.z);
		}

		private static Vector3 Set(Vector3 v, int i, float value)
		{
			if (i == 0)
			{
				v.x = value;
			}
			else if (i == 1)
			{
				v.y = value;
			}
			else
			{
				v.z = value;
			}
			return v;
		}
	}
}
