// A stand-in for the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// As in Unity, a destroyed object compares equal to null.
		static bool IsNull(Object o) => (object)o == null || o.destroyed;

		public static bool operator ==(Object x, Object y) => IsNull(x) || IsNull(y) ? IsNull(x) && IsNull(y) : ReferenceEquals(x, y);

		public static bool operator !=(Object x, Object y) => !(x == y);

		public override bool Equals(object other) => other is Object o && this == o;

		public override int GetHashCode() => base.GetHashCode();

		public static T Instantiate<T>(T original) where T : Object => (original as GameObject).Clone() as T;

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var copy = (original as GameObject).Clone(false);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.Enter();
			return copy as T;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		internal bool isAsset;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) : this(name, false) { }

		GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = true;
			AddComponent<Transform>();
			if (!asset)
				Enter();
		}

		/// <summary>
		/// A prefab: an asset outside the scene, which gets no calls and outlives LoadLevel.
		/// </summary>
		public static GameObject CreatePrefab(string name) => new GameObject(name, true);

		public Transform transform => (Transform)components[0];

		public GameObject gameObject => this;

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

		Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in required.types)
					if (GetComponent(t) == null)
						AddComponent(t);
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (!isAsset && activeInHierarchy)
				component.OnActiveChanged(true);
			return component;
		}

		Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;

		public T GetComponentInChildren<T>() where T : class
		{
			var found = GetComponent<T>();
			foreach (var child in transform.children)
				found = found ?? child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy)
				ActiveChanged(value);
		}

		void ActiveChanged(bool active)
		{
			if (isAsset)
				return;
			foreach (var component in components.ToArray())
				component.OnActiveChanged(active);
			foreach (var child in transform.children.ToArray())
				if (child.gameObject.activeSelf)
					child.gameObject.ActiveChanged(active);
		}

		/// <summary>
		/// Calls each component's message by name, as Unity's SendMessage does; a handler written
		/// without a parameter is called too.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy)
				return;
			foreach (var component in components.ToArray())
				if (component is MonoBehaviour behaviour && behaviour.enabled)
					Engine.Send(behaviour, methodName, value);
		}

		internal GameObject Clone(bool enter = true)
		{
			var copy = new GameObject(name + "(Clone)", true) { tag = tag, activeSelf = activeSelf };
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			foreach (var component in components.GetRange(1, components.Count - 1))
				copy.components.Add(component.CloneFor(copy));
			foreach (var child in transform.children)
			{
				var childCopy = child.gameObject.Clone(false);
				childCopy.name = child.gameObject.name;
				childCopy.transform.parent = copy.transform;
			}
			if (enter)
				copy.Enter();
			return copy;
		}

		/// <summary>
		/// Puts this object and its children in the scene, waking them when active.
		/// </summary>
		internal void Enter()
		{
			foreach (var o in Hierarchy())
			{
				o.isAsset = false;
				Engine.objects.Add(o);
			}
			if (activeInHierarchy)
				ActiveChanged(true);
		}

		internal IEnumerable<GameObject> Hierarchy()
		{
			yield return this;
			foreach (var child in transform.children)
				foreach (var o in child.gameObject.Hierarchy())
					yield return o;
		}

		internal void Destroy()
		{
			if (activeInHierarchy)
				ActiveChanged(false);
			foreach (var o in Hierarchy())
			{
				o.destroyed = true;
				o.components.ForEach(c => c.destroyed = true);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public string tag => gameObject.tag;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

		internal virtual void OnActiveChanged(bool active) { }

		internal Component CloneFor(GameObject owner)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			copy.Copied();
			return copy;
		}

		/// <summary>
		/// Gives a fresh copy its own state where a shallow copy would share it.
		/// </summary>
		internal virtual void Copied() { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) => Debug.Log(message);

		internal override void OnActiveChanged(bool active)
		{
			if (active && !awoken)
			{
				awoken = true;
				Engine.Send(this, "Awake", null);
			}
			if (!active)
				Engine.StopCoroutines(this, null);
			if (enabled)
				Engine.Send(this, active ? "OnEnable" : "OnDisable", null);
		}

		internal override void Copied() => awoken = started = false;

		public void StartCoroutine(string methodName) => Engine.StartCoroutine(this, methodName, (IEnumerator)Engine.Send(this, methodName, null));

		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type[] types;

		public RequireComponent(params Type[] types) => this.types = types;
	}

	public class Transform : Component
	{
		Vector3 _position;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>
		/// World position; children move along with it.
		/// </summary>
		public Vector3 position
		{
			get => _position;
			set
			{
				var delta = value - _position;
				_position = value;
				foreach (var child in children)
					child.position += delta;
			}
		}

		/// <summary>
		/// A child keeps its world position when parented.
		/// </summary>
		public Transform parent
		{
			get => _parent;
			set
			{
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
			}
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}
}
