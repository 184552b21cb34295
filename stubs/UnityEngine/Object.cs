// A stand-in for the Unity engine: objects, components and scripts, as the game's scripts use them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.doomed.Add(obj); }

		/// <summary>Copies the object with its components and children; their Awake runs before it returns.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			List<Component> copies = new List<Component>();
			GameObject copy = Copy(source, copies);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (MonoBehaviour script in copies.OfType<MonoBehaviour>())
				script.Send("Awake");
			return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
		}

		private static GameObject Copy(GameObject source, List<Component> copies)
		{
			GameObject copy = new GameObject(source.name + "(Clone)") { layer = source.layer };
			copy.transform.position = source.transform.position;
			copy.transform.localScale = source.transform.localScale;
			// Index 0 is the Transform, which the new object already has. Each other component is
			// a shallow copy whose fields still point at the original objects, where Unity gives
			// serialized data fresh copies and points references inside the copied hierarchy at
			// the clone.
			foreach (Component component in source.components.Skip(1))
			{
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				clone.Cloned();
				copy.components.Add(clone);
				copies.Add(clone);
			}
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, copies).transform.parent = copy.transform;
			return copy;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.ToList().SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public enum PrimitiveType { Cube }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public int layer;

		/// <summary>A new object belongs to the scene that is running or loading.</summary>
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>Awake runs at once, or after the scene is built when the scene is loading.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (!Engine.loading && component is MonoBehaviour script)
				script.Send("Awake");
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(g => g.name == name);
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject primitive = new GameObject(type.ToString());
			primitive.AddComponent<MeshRenderer>();
			primitive.AddComponent<BoxCollider>();
			return primitive;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public T GetComponentInChildren<T>() where T : Component
		{
			return GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}

		internal virtual void Tick() { }
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		private List<IEnumerator> routines = new List<IEnumerator>();

		/// <summary>Runs to the first yield at once, then one step a frame.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			// Returns nothing, where Unity returns a Coroutine; a routine that ends before its
			// first yield is never kept.
			if (routine.MoveNext())
				routines.Add(routine);
		}

		internal void StepCoroutines()
		{
			foreach (IEnumerator routine in routines.ToList())
				if (destroyed || !routine.MoveNext())
					routines.Remove(routine);
		}

		public static void print(object message) { Engine.Log(message + string.Empty); }

		/// <summary>Calls the script's method of that name, as Unity calls its messages; an exception is logged.</summary>
		internal void Send(string message)
		{
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				method?.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				Engine.Log("exception in " + GetType().Name + "." + message + ": " + e.InnerException);
			}
		}

		internal override void Cloned()
		{
			started = false;
			routines = new List<IEnumerator>();
		}
	}

	public class Transform : Component
	{
		private Vector3 worldPosition;
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>Moving a transform moves its children with it.</summary>
		public Vector3 position
		{
			get { return worldPosition; }
			set
			{
				foreach (Transform child in children)
					child.position += value - worldPosition;
				worldPosition = value;
			}
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Only the turn about y is kept, and TransformDirection uses only that, where Unity
		/// rotates about all three axes.
		/// </summary>
		public void Rotate(Vector3 eulerAngles) { rotation.yaw += eulerAngles.y; }
		public Vector3 forward { get { return TransformDirection(new Vector3(0, 0, 1)); } }

		/// <summary>Turns a direction about y by the object's rotation (left-handed, as Unity).</summary>
		public Vector3 TransformDirection(Vector3 direction)
		{
			double angle = rotation.yaw * System.Math.PI / 180;
			float cos = (float)System.Math.Cos(angle), sin = (float)System.Math.Sin(angle);
			return new Vector3(direction.x * cos + direction.z * sin, direction.y, direction.z * cos - direction.x * sin);
		}
	}
}
