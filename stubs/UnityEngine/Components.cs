// Stand-in for the Unity engine (not the engine itself): cameras, physics queries, rendering, animation
// and sound, each keeping what it was told in the plainest form.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public int pixelWidth = 800, pixelHeight = 600;
		public float fieldOfView = 60;

		/// <summary>
		/// The first enabled camera on an active object.
		/// </summary>
		public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.enabled);

		/// <summary>
		/// The camera that is rendering, while OnRenderObject runs.
		/// </summary>
		public static Camera current { get; internal set; }

		/// <summary>
		/// A ray from the camera's position through the pixel, fieldOfView being the vertical angle.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float perPixel = (float)System.Math.Tan(this.fieldOfView * Mathf.PI / 360) / (this.pixelHeight / 2f);
			Vector3 direction = new Vector3(
				(position.x - this.pixelWidth / 2f) * perPixel, (position.y - this.pixelHeight / 2f) * perPixel, 1);
			return new Ray(this.transform.position, this.transform.rotation * direction);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>
		/// Hits the nearest BoxCollider of an active object that the ray enters within maxDistance;
		/// the boxes are axis-aligned, their center and size scaled by localScale.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			float[] origin = Parts(ray.origin), direction = Parts(ray.direction);
			foreach (BoxCollider box in Engine.Active<BoxCollider>())
			{
				Vector3 scale = box.transform.localScale;
				float[] center = Parts(box.transform.position + Scaled(box.center, scale));
				float[] half = Parts(Scaled(box.size, scale) * 0.5f);
				float enter = 0, exit = nearest;
				for (int i = 0; i < 3; i++)
				{
					float low = (center[i] - System.Math.Abs(half[i]) - origin[i]) / direction[i];
					float high = (center[i] + System.Math.Abs(half[i]) - origin[i]) / direction[i];
					enter = System.Math.Max(enter, System.Math.Min(low, high));
					exit = System.Math.Min(exit, System.Math.Max(low, high));
				}
				if (enter <= exit)
				{
					nearest = enter;
					hitInfo.collider = box;
				}
			}
			return hitInfo.collider != null;
		}

		static Vector3 Scaled(Vector3 v, Vector3 scale) => new Vector3(v.x * scale.x, v.y * scale.y, v.z * scale.z);
		static float[] Parts(Vector3 v) => new[] { v.x, v.y, v.z };
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public enum ForceMode { Impulse }

	/// <summary>
	/// No motion is simulated: forces only change velocity.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;

		public void AddForce(Vector3 force, ForceMode mode) => this.velocity = this.velocity + force * (1 / this.mass);
	}

	/// <summary>
	/// A blank placeholder: a name and no picture.
	/// </summary>
	public class Sprite : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Each trigger set, as its name, and each parameter set, as name=value, in order.
		/// </summary>
		public readonly List<string> calls = new List<string>();

		public void SetTrigger(string name) => this.calls.Add(name);
		public void SetBool(string name, bool value) => this.calls.Add(name + "=" + value);
		public void SetInteger(string name, int value) => this.calls.Add(name + "=" + value);
		public void SetFloat(string name, float value) => this.calls.Add(System.FormattableString.Invariant($"{name}={value}"));
	}

	/// <summary>
	/// A blank placeholder: a name and a length in seconds, no sound.
	/// </summary>
	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		/// <summary>
		/// Each clip played, by Play or PlayOneShot, in order.
		/// </summary>
		public readonly List<AudioClip> played = new List<AudioClip>();
		float playingUntil = float.NegativeInfinity;

		/// <summary>
		/// From Play until the clip's length has passed.
		/// </summary>
		public bool isPlaying => Time.time < this.playingUntil;

		public void Play()
		{
			this.played.Add(this.clip);
			this.playingUntil = Time.time + this.clip.length;
		}

		public void PlayOneShot(AudioClip clip) => this.played.Add(clip);
	}

	public class ParticleSystem : Component
	{
		public int plays;

		public void Play() => this.plays++;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}
}
