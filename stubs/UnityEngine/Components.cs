// A stand-in for the Unity engine: sound, animation, movement, colliders, renderers and materials.
// Nothing is rendered or heard: what the scripts set is kept, and what they play is logged.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class AudioSource : Behaviour
	{
		private float sourceVolume = 1;
		public float volume { get { return sourceVolume; } set { sourceVolume = value; Engine.Log(name + ": volume " + value); } }
		public void PlayOneShot(AudioClip clip) { Engine.Log(name + ": sound " + clip?.name); }
		public void Play() { Engine.Log(name + ": play"); }
		public void Stop() { Engine.Log(name + ": stop"); }
		public void Pause() { Engine.Log(name + ": pause"); }
	}

	public class AnimationState
	{
		public float speed = 1;
		/// <summary>The clip's length in seconds.</summary>
		public float length = 1;
		internal float time;
	}

	/// <summary>A clip plays for its length, advanced by its speed each frame.</summary>
	public class Animation : Behaviour
	{
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		private AnimationState current;

		public AnimationState this[string clip]
		{
			get { return states.TryGetValue(clip, out AnimationState state) ? state : states[clip] = new AnimationState(); }
		}

		public void Play(string clip)
		{
			current = this[clip];
			current.time = 0;
		}

		public bool isPlaying { get { return current != null && current.time < current.length; } }
		internal override void Tick() { if (current != null) current.time += Time.deltaTime * current.speed; }
	}

	public class Collider : Component { }
	public class BoxCollider : Collider { }

	/// <summary>The ground is the plane y = 0; nothing else stops a move.</summary>
	public class CharacterController : Collider
	{
		public bool isGrounded;

		public void Move(Vector3 motion)
		{
			Vector3 position = transform.position + motion;
			isGrounded = position.y <= 0;
			if (isGrounded)
				position.y = 0;
			transform.position = position;
		}
	}

	public class Renderer : Component
	{
		private Material ownMaterial;
		public bool receiveShadows = true;
		/// <summary>Each renderer gets a material of its own, as in Unity.</summary>
		public Material material { get { return ownMaterial ??= new Material(); } set { ownMaterial = value; } }
		internal override void Cloned() { ownMaterial = null; }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	/// <summary>Keeps what is set so that it can be read back.</summary>
	public class Material
	{
		private Dictionary<string, object> values = new Dictionary<string, object>();
		public Shader shader;
		public Color color = Color.white;
		public void SetFloat(string property, float value) { values[property] = value; }
		public void SetTexture(string property, Texture value) { values[property] = value; }
		public void SetTextureScale(string property, Vector2 value) { values[property + " scale"] = value; }
		public void SetTextureOffset(string property, Vector2 value) { values[property + " offset"] = value; }
		public Texture GetTexture(string property) { return values.GetValueOrDefault(property) as Texture; }
		public Vector2 GetTextureOffset(string property) { return (Vector2)values.GetValueOrDefault(property + " offset", new Vector2()); }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static void IgnoreCollision(Collider a, Collider b) { }
		public static void IgnoreLayerCollision(int a, int b) { }

		/// <summary>
		/// Each collider is a ball of radius 0.5 around its object. Layer 2 is passed over, as Unity's
		/// Ignore Raycast layer is, and so is a collider that the ray starts in.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			Vector3 unit = direction * (1 / direction.magnitude);
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				Vector3 toCollider = collider.transform.position - origin;
				float along = toCollider.x * unit.x + toCollider.y * unit.y + toCollider.z * unit.z;
				if (collider.gameObject.layer == 2 || toCollider.magnitude <= 0.5f || along < 0 || along > maxDistance
					|| (toCollider - unit * along).magnitude > 0.5f)
					continue;
				maxDistance = along;
				hit.collider = collider;
			}
			return hit.collider != null;
		}
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class RPCAttribute : Attribute { }
	public class MultilineAttribute : Attribute { }

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}
}
