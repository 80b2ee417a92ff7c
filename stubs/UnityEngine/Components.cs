// Stand-in for Unity's built-in components (colliders, Rigidbody, renderers, Camera, AudioSource) and physics, headless.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }

		public bool Intersects(Bounds b)
		{
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}

		/// <summary>Distance along the ray to the box (slab test), or -1 for a miss.</summary>
		internal float Hit(Ray ray)
		{
			float near = 0, far = float.MaxValue;
			float[] os = { ray.origin.x, ray.origin.y, ray.origin.z }, ds = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] los = { min.x, min.y, min.z }, his = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				float o = os[i], d = ds[i], lo = los[i], hi = his[i];
				if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return -1; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return -1;
			}
			return near;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public PhysicMaterial material;

		/// <summary>The world box the collider covers, from its local extent around the transform's position.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
		/// <summary>
		/// Size is used as it stands. In Unity, bounds is the world box that encloses the collider
		/// after rotation and scale, but this box is neither turned nor scaled.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.position + transform.rotation * center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds { get { return new Bounds(transform.position + transform.rotation * center, new Vector3(radius * 2, radius * 2, radius * 2)); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;
		/// <summary>The axis the capsule lies along: 0 x, 1 y, 2 z.</summary>
		public int direction = 1;

		public override Bounds bounds
		{
			get
			{
				float d = radius * 2, h = Math.Max(height, d);
				return new Bounds(transform.position + transform.rotation * center, new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d));
			}
		}
	}

	public class PhysicMaterial : Object { }

	public class Material : Object
	{
		public bool SetPass(int pass) { return true; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		internal HashSet<Collider> touching = new HashSet<Collider>();

		/// <summary>A force applied over one physics step (Unity's default ForceMode.Force, 0.02 s).</summary>
		public void AddForce(Vector3 force) { velocity += force * (0.02f / mass); }

		public void AddTorque(Vector3 torque) { angularVelocity += torque * (0.02f / mass); }
	}

	/// <summary>Holds its body's anchor (a local point) on the connected body's position: the body moves with it, turning neither way.</summary>
	public class FixedJoint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
	}

	public class Collision
	{
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal static IEnumerable<Collider> Colliders()
		{
			return Engine.live.OfType<Collider>().Where(c => c.enabled && !c.destroyed && c.game_object.active);
		}

		/// <summary>The nearest enabled collider whose bounds the ray meets within distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			// Unity tests each collider's real shape and misses colliders the ray starts inside.
			// This tests only the boxes, so a ray that starts inside one hits it at distance 0.
			hit = new RaycastHit();
			float best = distance;
			foreach (Collider c in Colliders())
			{
				float d = c.bounds.Hit(ray);
				if (d >= 0 && d <= best) { best = d; hit.collider = c; hit.distance = d; }
			}
			return hit.collider != null;
		}

		/// <summary>Moves non-kinematic bodies under gravity (or with the body a joint holds them to) and sends OnCollisionEnter when their bounds first meet another collider.</summary>
		internal static void Simulate()
		{
			// Steps once a frame by the frame time, not by Unity's fixed timestep. Unlike Unity,
			// bodies are never pushed apart: colliders that meet only send messages.
			float dt = Time.deltaTime;
			foreach (Rigidbody body in Engine.live.OfType<Rigidbody>().ToList())
			{
				if (body.destroyed || body.isKinematic || !body.game_object.active) continue;
				FixedJoint joint = body.game_object.GetComponent<FixedJoint>();
				if (joint && joint.connectedBody) body.transform.position = joint.connectedBody.transform.position - body.transform.rotation * joint.anchor;
				else
				{
					if (body.useGravity) body.velocity += gravity * dt;
					body.transform.position += body.velocity * dt;
				}
				Collider own = body.collider;
				if (!own || !own.enabled) continue;
				Bounds b = own.bounds;
				foreach (Collider other in Colliders().ToList())
				{
					if (other.game_object == body.game_object) continue;
					bool meets = b.Intersects(other.bounds);
					if (meets && body.touching.Add(other))
					{
						body.game_object.SendMessage("OnCollisionEnter", new Collision { collider = other });
						if (!body.destroyed && !other.destroyed) other.game_object.SendMessage("OnCollisionEnter", new Collision { collider = own });
					}
					else if (!meets) body.touching.Remove(other);
					if (body.destroyed) break;
				}
			}
		}
	}

	public class Camera : Behaviour
	{
		internal static Camera main_camera;
		const float field_of_view = 60;

		/// <summary>
		/// The first camera made becomes main, whereas Unity picks the first enabled camera tagged
		/// MainCamera.
		/// </summary>
		public Camera() { if (!main_camera) main_camera = this; }

		public static Camera main { get { return main_camera; } }

		float Focal() { return Screen.height / 2f / (float)Math.Tan(field_of_view * Math.PI / 360); }

		/// <summary>A pinhole projection from the camera's position and rotation: x right and y up from the bottom-left corner, z the depth.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float f = Focal();
			return new Vector3(Screen.width / 2f + local.x * f / local.z, Screen.height / 2f + local.y * f / local.z, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			float f = Focal();
			Vector3 local = new Vector3((s.x - Screen.width / 2f) * s.z / f, (s.y - Screen.height / 2f) * s.z / f, s.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 through = ScreenToWorldPoint(new Vector3(s.x, s.y, 1));
			return new Ray(transform.position, through - transform.position);
		}
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		bool playing;

		/// <summary>
		/// Stays true until Stop. In Unity it turns false once a clip that does not loop ends.
		/// </summary>
		public bool isPlaying { get { return playing; } }

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null) Engine.Print("sound: " + clip.name);
		}

		public void Play()
		{
			playing = clip != null;
			if (playing) Engine.Print("music: " + clip.name);
		}

		public void Stop()
		{
			if (playing) Engine.Print("music stopped: " + clip.name);
			playing = false;
		}
	}

	public static class AudioListener
	{
		public static bool pause;
	}
}
