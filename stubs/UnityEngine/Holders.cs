// Plain stand-ins for Unity's animation, physics, rendering, light and audio: they hold what is
// set on them and simulate nothing (no animation event, no contact, no sound, blank art).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// AddForce adds force × fixedDeltaTime ÷ mass to velocity for every ForceMode, so 30 N upward
	/// on 1 kg gives 1 m/s, where Unity's Impulse or VelocityChange gives 30.
	/// </summary>
	public class Sprite : Object { }
	public class Texture2D : Object { }
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material;
		public bool enabled = true;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash;
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		int state;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		/// <summary>
		/// Uses string.GetHashCode, so these hashes differ from Unity's.
		/// </summary>
		public static int StringToHash(string name) { return name.GetHashCode(); }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { state = StringToHash(stateName); }
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { state = stateNameHash; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { fullPathHash = state }; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public float mass = 1f;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddForce(Vector3 force, ForceMode mode) { velocity += force * Time.fixedDeltaTime / mass; }
		/// <summary>Nothing is simulated, so a body never comes to rest by itself.</summary>
		public bool IsSleeping() { return false; }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
