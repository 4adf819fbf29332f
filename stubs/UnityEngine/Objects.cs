// Stand-in for Unity's UnityEngine: objects, components and their life cycle (see Engine.cs).
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object equals null and is false as a bool.
		public static implicit operator bool (Object o) => o is not null && !o.destroyed;
		public static bool operator == (Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object o) => base.Equals(o);
		public override int GetHashCode () => base.GetHashCode();

		// Takes effect at the end of the frame.
		public static void Destroy (Object o)
		{
			if (o)
				Engine.doomed.Add(o);
		}

		public static void DontDestroyOnLoad (Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept = true;

		public static T Instantiate<T> (T original) where T : Object => (T)Instantiate((Object)original);

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// Clones a GameObject with its children and its components' fields; the clones wake at once.
		public static Object Instantiate (Object original)
		{
			List<MonoBehaviour> woken = new List<MonoBehaviour>();
			// Only a GameObject can be cloned: any other Object fails this cast, while Unity
			// clones a component's GameObject and returns the copied component.
			GameObject copy = Clone((GameObject)original, null, woken);
			copy.name = original.name + "(Clone)";
			if (!Engine.building)
				woken.ForEach(b => b.Send("Awake"));
			return copy;
		}

		static GameObject Clone (GameObject original, Transform parent, List<MonoBehaviour> woken)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.Attach(parent);
			// Each component is a shallow copy of every field, so references into the original
			// hierarchy still point at the original, while Unity copies serialized fields and
			// redirects such references to the clones.
			foreach (Component c in original.components.Where(c => c is not Transform))
				if (copy.Add((Component)c.MemberwiseClone()) is MonoBehaviour b)
					woken.Add(b);
			foreach (Transform child in original.transform.children)
				Clone(child.gameObject, copy.transform, woken);
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform { get; }
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject (string name)
		{
			this.name = name;
			transform = (Transform)Add(new Transform());
			Engine.objects.Add(this);
		}

		public T AddComponent<T> () where T : Component, new() => (T)Add(new T());

		internal Component Add (Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b)
			{
				b.started = false;
				Engine.behaviours.Add(b);
				if (Engine.building)
					Engine.waking.Add(b);
				else
					b.Send("Awake");
			}
			return c;
		}

		/// <summary>
		/// A destroyed component stays in the list, so this can return it, equal to null, where
		/// Unity returns the next live one of that type or null.
		/// </summary>
		public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();

		// Searches the live objects, children and kept ones too.
		public static GameObject Find (string name) => Engine.objects.FirstOrDefault(o => o.name == name);

		/// <summary>
		/// A message that no component handles is ignored here, while Unity's default options log
		/// an error.
		/// </summary>
		public void SendMessage (string methodName) => components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send(methodName));
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// Unity's messages (Awake, Start, Update, SendMessage) are found by name, private ones too.
		internal void Send (string method) =>
			GetType().GetMethod(method, Any, null, Type.EmptyTypes, null)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

		public Coroutine StartCoroutine (IEnumerator routine) => Coroutine.Start(this, routine, null);

		public Coroutine StartCoroutine (string methodName, object value = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, Any);
			object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
			return Coroutine.Start(this, (IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null), methodName);
		}

		// Stops the coroutines of this component that were started under that name.
		public void StopCoroutine (string methodName)
		{
			foreach (Coroutine c in Engine.routines.Where(c => c.owner == this && c.name == methodName))
				c.done = true;
		}

		public void Invoke (string methodName, float time) => StartCoroutine(Later(methodName, time));

		IEnumerator Later (string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Send(methodName);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	// A running coroutine: it goes on after the frame's Updates once what it yielded is ready.
	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal Func<bool> ready;

		// Runs at once up to the first yield.
		internal static Coroutine Start (MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			Engine.routines.Add(c);
			c.Step();
			return c;
		}

		internal void Step ()
		{
			if (!routine.MoveNext())
			{
				done = true;
				return;
			}
			int frame = Engine.frameCount;
			double time = Engine.time;
			switch (routine.Current)
			{
				case WaitForSeconds wait:
					ready = () => Engine.time >= time + wait.seconds;
					break;
				case Coroutine other:
					ready = () => other.done;
					break;
				case IEnumerator nested:
					Coroutine inner = Start(owner, nested, null);
					ready = () => inner.done;
					break;
				default:
					ready = () => Engine.frameCount > frame;
					break;
			}
		}
	}

	// Positions follow the parent's position and rotation; there is no scale.
	public class Transform : Component
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get => _parent is null ? localPosition : _parent.position + _parent.rotation * localPosition;
			set => localPosition = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
		}

		public Quaternion rotation
		{
			get => _parent is null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get => _parent;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Attach(value);
				position = p;
				rotation = r;
			}
		}

		internal void Attach (Transform parent)
		{
			_parent?.children.Remove(this);
			_parent = parent;
			parent?.children.Add(this);
		}

		public int childCount => children.Count;
		public Transform FindChild (string name) => children.FirstOrDefault(c => c.gameObject.name == name);
	}
}
