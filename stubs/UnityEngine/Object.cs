// Stand-in for Unity's engine: objects, components, transforms and the scene they live in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		// Unity's null rule: a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();

		public static T[] FindObjectsOfType<T>() where T : Object =>
			GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		// Clones the object with its children and components; references into the original point at the clone's parts.
		public static GameObject Instantiate(GameObject original)
		{
			var clones = new Dictionary<Object, Object>();
			GameObject clone = Clone(original, clones);
			clone.name = original.name + "(Clone)";
			foreach (var pair in clones.Where(pair => pair.Key is MonoBehaviour))
				for (Type type = pair.Key.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(pair.Key);
						field.SetValue(pair.Value, value is Object part && clones.TryGetValue(part, out Object counterpart) ? counterpart : value);
					}
			return clone;
		}

		static GameObject Clone(GameObject original, Dictionary<Object, Object> clones)
		{
			var clone = new GameObject(original.name) { activeSelf = original.activeSelf };
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localScale = original.transform.localScale;
			clone.transform.sizeDelta = original.transform.sizeDelta;
			clones[original] = clone;
			foreach (Component component in original.components)
				clones[component] = component is Transform ? clone.transform : clone.AddComponent(component.GetType());
			foreach (Transform child in original.transform.children)
				Clone(child.gameObject, clones).transform.Attach(clone.transform);
			return clone;
		}

		public static void DestroyImmediate(Object obj)
		{
			// Takes only a GameObject: a component passed here throws InvalidCastException in this
			// stub, while Unity's DestroyImmediate removes just that component.
			var gameObject = (GameObject)obj;
			gameObject.transform.Attach(null);
			gameObject.End();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class GameObject : Object
	{
		// The live objects of the loaded scene.
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		// Every object here is a UI object, so its transform is a RectTransform.
		public RectTransform transform { get; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<RectTransform>();
			scene.Add(this);
		}

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			// Unity runs Awake as soon as a component is added to an active object; this stub runs
			// nothing here, and Awake waits for the next PlayerLoop.Frame.
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		internal void End()
		{
			foreach (Transform child in transform.children.ToList()) child.gameObject.End();
			destroyed = true;
			components.ForEach(c => c.destroyed = true);
			scene.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public RectTransform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		// Looks on this object first, then down its children.
		public T GetComponentInChildren<T>() where T : Component =>
			GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public int childCount => children.Count;

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Transform GetChild(int index) => children[index];

		// Keeps the world position; a layout group on the new parent gives the child its slot.
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			Attach(newParent);
			position = world;
			// A null parent throws here, since GetComponent is called on it, unlike Unity, which
			// lets SetParent(null) move the object to the root.
			newParent.GetComponent<UI.HorizontalLayoutGroup>()?.Place(this);
		}

		internal void Attach(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}

		// Finds a child by a path of names such as "a/b"; null when there is none.
		public Transform FindChild(string path) => path.Split('/').Aggregate(this, (at, name) => at?.children.FirstOrDefault(c => c.name == name));
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		// Unity finds these private methods by name.
		internal void Send(string message) =>
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
	}

	// The player loop: one call runs one frame.
	public static class PlayerLoop
	{
		public static void Frame()
		{
			for (bool fresh = true; fresh;)
			{
				fresh = false;
				MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
				foreach (MonoBehaviour b in behaviours.Where(b => !b.awoken))
				{
					b.awoken = fresh = true;
					if (b != null) b.Send("Awake");
				}
				foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
				{
					b.started = fresh = true;
					if (b != null) b.Send("Start");
				}
			}
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
				if (b != null && b.gameObject.activeInHierarchy) b.Send("Update");
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static Scene active;

		// The host registers each scene's builder, as Unity's build settings list the scenes.
		public static void AddScene(string name, Action build) => builders[name] = build;

		public static Scene GetActiveScene() => active;

		public static void LoadScene(string name)
		{
			// Unity's LoadScene finishes on the next frame; this stub ends the old objects and
			// builds the new scene at once, inside the call.
			foreach (GameObject gameObject in GameObject.scene.ToList()) gameObject.End();
			active.name = name;
			builders[name]();
		}
	}
}
