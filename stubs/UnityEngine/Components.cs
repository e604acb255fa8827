// Stand-in for the Unity engine: built-in components (camera, audio, rigidbody, wheels, particles,
// renderer) and the assets they use (AudioClip, Material, Texture). Nothing is drawn or heard.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float farClipPlane = 1000f;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}

	// Only its velocity is simulated: each frame it moves its transform when not kinematic.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public float mass = 1f;
		public Vector3 centerOfMass;
		public float maxAngularVelocity = 7f;
		public float drag;
		public float angularDrag = 0.05f;

		// Velocity of a world point moving with the body.
		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			return velocity + Vector3.Cross(angularVelocity, worldPoint - transform.TransformPoint(centerOfMass));
		}
	}

	public class Collider : Component { }

	public struct WheelFrictionCurve
	{
		public float extremumSlip, extremumValue, asymptoteSlip, asymptoteValue, stiffness;
	}

	public struct JointSpring
	{
		public float spring, damper, targetPosition;
	}

	public struct WheelHit
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider collider;
	}

	// Keeps its settings; always stands on flat ground that has no collider.
	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float suspensionDistance = 0.1f;
		public float motorTorque, brakeTorque, steerAngle;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;
		public JointSpring suspensionSpring;

		public bool isGrounded { get { return true; } }

		// Turns per minute of a wheel rolling with its rigidbody.
		public float rpm
		{
			get
			{
				Rigidbody body = null;
				for (Transform t = transform; t != null && body == null; t = t.parent) body = t.GetComponent<Rigidbody>();
				if (body == null || radius <= 0f) return 0f;
				float speed = Vector3.Dot(body.GetPointVelocity(transform.position), transform.forward);
				return speed / (2f * Mathf.PI * radius) * 60f;
			}
		}

		// On the ground (isGrounded), but there are no colliders to hit.
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			return false;
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 0.1f;
		public float minEnergy = 3f;
		int count;

		// Particles emitted so far (they are not aged).
		public int particleCount { get { return count; } }
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) { count++; }
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = Vector2.one;

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale;
		}
	}

	// Its bounds are the world box around localBounds (a unit cube unless set).
	public class Renderer : Component
	{
		public bool enabled = true;
		public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
		[SerializeField] internal Material shared;
		bool instanced;

		// The renderer's own copy of its material, made on first use.
		public Material material
		{
			get
			{
				if (!instanced && shared != null) shared = new Material(shared);
				instanced = true;
				return shared;
			}
			set { shared = value; instanced = true; }
		}

		public Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(localBounds.min), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					Vector3 c = localBounds.min, s = localBounds.size;
					b.Encapsulate(transform.TransformPoint(new Vector3(c.x + s.x * (i & 1), c.y + s.y * ((i >> 1) & 1), c.z + s.z * ((i >> 2) & 1))));
				}
				return b;
			}
		}
	}
}
