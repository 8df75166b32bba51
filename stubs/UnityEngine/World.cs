// Stand-in for the engine's world (colliders, physics queries, triggers, navigation, animators, audio, rendering, cameras), written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The world-space axis-aligned box; a plain Collider is a point at its position.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// Enabled colliders on active objects, in the order of the objects and their components.
		internal static List<Collider> Active()
		{
			var list = new List<Collider>();
			foreach (Object o in FindObjectsOfType(typeof(Collider)))
			{
				var c = (Collider)o;
				if (c.enabled)
				{
					list.Add(c);
				}
			}
			return list;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// Scaled by the transform; its rotation is ignored.
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 abs = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
				return new Bounds(transform.position + Vector3.Scale(s, center), Vector3.Scale(abs, size));
			}
		}
	}

	public class CharacterController : Collider
	{
		const float k_Skin = 0.01f;

		public float height = 2;
		public float radius = 0.5f;
		public Vector3 center;

		public bool isGrounded { get; private set; }

		public override Bounds bounds
		{
			get { return new Bounds(transform.position + center, new Vector3(2 * radius, height, 2 * radius)); }
		}

		// Moves by motion; a downward move ends on the top of the highest solid collider below whose
		// box overlaps the footprint and whose top it passes. Walls do not block.
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 pos = transform.position;
			pos.x += motion.x;
			pos.z += motion.z;
			isGrounded = false;
			if (motion.y >= 0)
			{
				pos.y += motion.y;
				transform.position = pos;
				return CollisionFlags.None;
			}
			float bottom = pos.y + center.y - height / 2;
			float after = bottom + motion.y;
			float minX = pos.x + center.x - radius, maxX = pos.x + center.x + radius;
			float minZ = pos.z + center.z - radius, maxZ = pos.z + center.z + radius;
			float best = float.NegativeInfinity;
			foreach (Collider c in Active())
			{
				if (c.isTrigger || c.gameObject == gameObject)
				{
					continue;
				}
				Bounds b = c.bounds;
				Vector3 lo = b.min, hi = b.max;
				if (minX < hi.x && maxX > lo.x && minZ < hi.z && maxZ > lo.z && hi.y <= bottom + k_Skin && hi.y >= after && hi.y > best)
				{
					best = hi.y;
				}
			}
			if (float.IsNegativeInfinity(best))
			{
				pos.y += motion.y;
				transform.position = pos;
				return CollisionFlags.None;
			}
			pos.y = best + height / 2 - center.y;
			transform.position = pos;
			isGrounded = true;
			return CollisionFlags.Below;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0)
			{
				return false;
			}
			bool found = false;
			foreach (Collider c in Collider.Active())
			{
				if (c.isTrigger || ((1 << c.gameObject.layer) & layerMask) == 0)
				{
					continue;
				}
				float t;
				Vector3 n;
				if (Enter(c.bounds, origin, dir, out t, out n) && (found ? t < hitInfo.distance : t <= maxDistance))
				{
					hitInfo = new RaycastHit { point = origin + dir * t, normal = n, distance = t, collider = c };
					found = true;
				}
			}
			return found;
		}

		// Where a ray from outside (or on the surface) enters the box, and the outward normal of that face.
		static bool Enter(Bounds b, Vector3 o, Vector3 d, out float tNear, out Vector3 normal)
		{
			tNear = float.NegativeInfinity;
			normal = Vector3.zero;
			float tFar = float.PositiveInfinity;
			Vector3 lo = b.min, hi = b.max;
			for (int axis = 0; axis < 3; axis++)
			{
				float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
				float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				float la = axis == 0 ? lo.x : axis == 1 ? lo.y : lo.z;
				float ha = axis == 0 ? hi.x : axis == 1 ? hi.y : hi.z;
				if (Math.Abs(da) < 1e-8f)
				{
					if (oa < la || oa > ha)
					{
						return false;
					}
					continue;
				}
				float t1 = (la - oa) / da, t2 = (ha - oa) / da;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
				}
				if (t1 > tNear)
				{
					tNear = t1;
					float s = da > 0 ? -1 : 1;
					normal = axis == 0 ? new Vector3(s, 0, 0) : axis == 1 ? new Vector3(0, s, 0) : new Vector3(0, 0, s);
				}
				tFar = Math.Min(tFar, t2);
			}
			// tNear <= 0: the ray starts inside the box or on its surface and does not hit it.
			return tNear > 0 && tNear <= tFar;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var list = new List<Collider>();
			foreach (Collider c in Collider.Active())
			{
				if (c.bounds.SqrDistance(position) <= radius * radius)
				{
					list.Add(c);
				}
			}
			return list.ToArray();
		}
	}

	public class NavMeshAgent : Behaviour
	{
		Vector3 m_Destination;
		bool m_HasDestination;

		public float speed = 3.5f;
		public bool updateRotation = true;

		// Set by SetDestination; the path is ready at the agent's next step.
		public bool pathPending { get; private set; }

		public float remainingDistance { get { return m_HasDestination ? Vector3.Distance(transform.position, m_Destination) : 0; } }

		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			m_HasDestination = true;
			pathPending = true;
			return true;
		}

		// Straight toward the destination at speed, not past it; turns to face the way when updateRotation.
		internal void Step()
		{
			pathPending = false;
			if (!m_HasDestination)
			{
				return;
			}
			Vector3 pos = transform.position;
			Vector3 to = m_Destination - pos;
			float step = speed * Time.deltaTime;
			transform.position = to.magnitude <= step ? m_Destination : pos + to.normalized * step;
			Vector3 flat = new Vector3(to.x, 0, to.z);
			if (updateRotation && step > 0 && flat.sqrMagnitude > 1e-8f)
			{
				transform.rotation = Quaternion.LookRotation(flat, Vector3.up);
			}
		}
	}

	public class Animator : Behaviour
	{
		static readonly Dictionary<string, int> s_Hashes = new Dictionary<string, int>();

		readonly Dictionary<int, bool> m_Params = new Dictionary<int, bool>();
		internal readonly List<(int hash, float delay, string function)> m_Ties = new List<(int, float, string)>();
		internal readonly List<(float delay, string function)> m_EntryTies = new List<(float, string)>();

		// FNV-1a over the characters: the same int for the same string in every run.
		public static int StringToHash(string name)
		{
			int hash;
			if (!s_Hashes.TryGetValue(name, out hash))
			{
				uint h = 2166136261;
				foreach (char ch in name)
				{
					h = (h ^ ch) * 16777619;
				}
				hash = (int)h;
				s_Hashes[name] = hash;
			}
			return hash;
		}

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }

		// A trigger with tied events is consumed at once, as a transition would, and its events scheduled.
		public void SetTrigger(int id)
		{
			bool tied = false;
			foreach (var tie in m_Ties)
			{
				if (tie.hash == id)
				{
					tied = true;
					Host.ScheduleEvent(this, tie.delay, tie.function);
				}
			}
			m_Params[id] = !tied;
		}

		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { m_Params[id] = false; }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { m_Params[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }

		public bool GetBool(int id)
		{
			bool value;
			return m_Params.TryGetValue(id, out value) && value;
		}

		internal override void OnFirstActive()
		{
			foreach (var tie in m_EntryTies)
			{
				Host.ScheduleEvent(this, tie.delay, tie.function);
			}
			m_EntryTies.Clear();
		}
	}

	public class AudioClip : Object
	{
		AudioClip() {}

		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
		}
	}

	public class AudioSource : Behaviour
	{
		double m_PlayEnd = double.NegativeInfinity;
		double m_OneShotEnd = double.NegativeInfinity;

		public AudioClip clip;
		public float volume = 1;

		// From Play (or a one-shot) until the clip's length has passed in scaled time.
		public bool isPlaying { get { return Host.s_Time < m_PlayEnd || Host.s_Time < m_OneShotEnd; } }

		public void Play() { m_PlayEnd = clip != null ? Host.s_Time + clip.length : double.NegativeInfinity; }

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot != null)
			{
				m_OneShotEnd = Math.Max(m_OneShotEnd, Host.s_Time + oneShot.length);
			}
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		public Material() {}
		public Material(Material source) { m_Floats = new Dictionary<string, float>(source.m_Floats); m_Colors = new Dictionary<string, Color>(source.m_Colors); }

		public float GetFloat(string name) { float v; return m_Floats.TryGetValue(name, out v) ? v : 0; }
		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public Color GetColor(string name) { Color v; return m_Colors.TryGetValue(name, out v) ? v : new Color(0, 0, 0, 0); }
		public void SetColor(string name, Color value) { m_Colors[name] = value; }
	}

	public class Renderer : Component
	{
		Material m_Material;

		public bool enabled = true;

		public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public void Stop() {}
	}

	public class Camera : Behaviour
	{
		// Every viewport point gives the centre's ray: from the camera along its forward.
		public Ray ViewportPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }
	}

	public class Texture : Object {}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) {}
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}

	// The world's part of a frame, and the host's ties of functions to animator triggers.
	public static partial class Host
	{
		sealed class AnimEvent
		{
			public Animator animator;
			public double due;
			public string function;
		}

		static readonly List<AnimEvent> s_AnimEvents = new List<AnimEvent>();
		static readonly List<(Collider trigger, Collider solid)> s_Pairs = new List<(Collider, Collider)>();

		// Once trigger is set on animator, after delay seconds of scaled time, function goes to its object.
		public static void TieEvent(Animator animator, string trigger, float delay, string function)
		{
			animator.m_Ties.Add((Animator.StringToHash(trigger), delay, function));
		}

		// The function goes delay seconds after the animator's object is first active.
		public static void TieEntryEvent(Animator animator, float delay, string function)
		{
			if (animator.m_Awoken)
			{
				ScheduleEvent(animator, delay, function);
			}
			else
			{
				animator.m_EntryTies.Add((delay, function));
			}
		}

		internal static void ScheduleEvent(Animator animator, float delay, string function)
		{
			s_AnimEvents.Add(new AnimEvent { animator = animator, due = s_Time + delay, function = function });
		}

		static partial void StepWorld()
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(NavMeshAgent)))
			{
				var agent = (NavMeshAgent)o;
				if (agent.isActiveAndEnabled)
				{
					agent.Step();
				}
			}
			FireAnimEvents();
			StepTriggers();
		}

		// Due events in the order scheduled; those scheduled while firing wait for a later frame.
		static void FireAnimEvents()
		{
			foreach (AnimEvent e in s_AnimEvents.ToArray())
			{
				if (s_Time >= e.due - 1e-6)
				{
					s_AnimEvents.Remove(e);
					if (e.animator && e.animator.gameObject.activeInHierarchy)
					{
						e.animator.gameObject.SendMessage(e.function);
					}
				}
			}
		}

		// OnTriggerEnter/Exit to both sides as solid colliders start or stop overlapping triggers.
		static void StepTriggers()
		{
			List<Collider> all = Collider.Active();
			var now = new List<(Collider trigger, Collider solid)>();
			foreach (Collider t in all)
			{
				if (!t.isTrigger)
				{
					continue;
				}
				Bounds tb = t.bounds;
				foreach (Collider s in all)
				{
					if (!s.isTrigger && s.gameObject != t.gameObject && Overlap(tb, s.bounds))
					{
						now.Add((t, s));
					}
				}
			}
			var ended = new List<(Collider trigger, Collider solid)>();
			var current = new List<(Collider trigger, Collider solid)>();
			foreach (var pair in s_Pairs)
			{
				(Has(now, pair) ? current : ended).Add(pair);
			}
			int kept = current.Count;
			foreach (var pair in now)
			{
				if (!Has(s_Pairs, pair))
				{
					current.Add(pair);
				}
			}
			s_Pairs.Clear();
			s_Pairs.AddRange(current);
			foreach (var pair in ended)
			{
				Send(pair.trigger, "OnTriggerExit", pair.solid);
				Send(pair.solid, "OnTriggerExit", pair.trigger);
			}
			for (int i = kept; i < current.Count; i++)
			{
				Send(current[i].trigger, "OnTriggerEnter", current[i].solid);
				Send(current[i].solid, "OnTriggerEnter", current[i].trigger);
			}
		}

		// Boxes that share volume; touching faces alone do not count (a trigger standing on the floor).
		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 alo = a.min, ahi = a.max, blo = b.min, bhi = b.max;
			return alo.x < bhi.x && ahi.x > blo.x && alo.y < bhi.y && ahi.y > blo.y && alo.z < bhi.z && ahi.z > blo.z;
		}

		// By reference: a destroyed collider equals null, and so every other destroyed one, under ==.
		static bool Has(List<(Collider trigger, Collider solid)> pairs, (Collider trigger, Collider solid) pair)
		{
			foreach (var p in pairs)
			{
				if (ReferenceEquals(p.trigger, pair.trigger) && ReferenceEquals(p.solid, pair.solid))
				{
					return true;
				}
			}
			return false;
		}

		// Only to a side whose object still exists and is active.
		static void Send(Collider to, string message, Collider other)
		{
			if (to && to.gameObject.activeInHierarchy)
			{
				to.gameObject.SendMessage(message, other);
			}
		}

		static partial void ResetWorld()
		{
			s_AnimEvents.Clear();
			s_Pairs.Clear();
		}
	}
}
