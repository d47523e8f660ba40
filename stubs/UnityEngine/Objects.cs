// Stand-in for the game engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with copying, destruction, lookup and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = Copy(source, map);
			foreach (Component c in map.Values.OfType<Component>())
				Remap(c, map);
			var root = copy.transform;
			root.p = null;
			root.localPosition = position;
			root.localRotation = rotation;
			copy.name = source.name + "(Clone)";
			// The clone is made active even when the original is inactive, unlike Unity, which
			// gives the clone the original's active state.
			copy.active = true;
			Host.Note("made " + copy.name + " at " + position);
			Host.Wake(copy);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject Copy(GameObject source, Dictionary<object, object> map)
		{
			var copy = (GameObject)source.MemberwiseClone();
			copy.comps = new List<Component>();
			copy.prefab = false;
			map[source] = copy;
			Host.objects.Add(copy);
			foreach (var c in source.comps)
			{
				var k = (Component)c.MemberwiseClone();
				if (k is MonoBehaviour b) b.awoken = b.started = false;
				map[c] = k;
				copy.comps.Add(k);
			}
			foreach (var child in source.transform.kids)
				Copy(child.gameObject, map);
			return copy;
		}

		// Points the copy's references into the copied tree, and gives it its own lists and arrays.
		static void Remap(Component c, Dictionary<object, object> map)
		{
			object Map(object v) => v != null && map.TryGetValue(v, out var m) ? m : v;
			for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(c);
					if (v is Array a)
					{
						var n = (Array)a.Clone();
						for (int i = 0; i < n.Length; i++) n.SetValue(Map(n.GetValue(i)), i);
						v = n;
					}
					else if (v is IList l)
					{
						var n = (IList)Activator.CreateInstance(v.GetType());
						foreach (var e in l) n.Add(Map(e));
						v = n;
					}
					else if (v is Material m) v = new Material { color = m.color };
					else v = Map(v);
					f.SetValue(c, v);
				}
		}

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) => Host.doomed.Add((obj, Time.t + t));

		public static Object[] FindObjectsOfType(System.Type type) =>
			Host.Live().SelectMany(g => g.comps.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();

		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
	}

	/// <summary>What GameObject and Component share: lookup, messages and the shortcut properties.</summary>
	public abstract class GameThing : Object
	{
		internal abstract GameObject go { get; }

		public Component GetComponent(System.Type type) => go.comps.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string type) => go.comps.FirstOrDefault(c => c.GetType().Name == type);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component[] GetComponentsInChildren(System.Type type) => Tree(go).SelectMany(g => g.comps).Where(type.IsInstanceOfType).ToArray();
		public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren(typeof(T)).Cast<T>().ToArray();
		static IEnumerable<GameObject> Tree(GameObject g) =>
			g.active ? g.transform.kids.SelectMany(k => Tree(k.gameObject)).Prepend(g) : Enumerable.Empty<GameObject>();

		public void SendMessage(string methodName) => Host.Send(go, methodName, null, false, true);
		public void SendMessage(string methodName, object value) => Host.Send(go, methodName, value, true, true);
		public void SendMessage(string methodName, SendMessageOptions options) =>
			Host.Send(go, methodName, null, false, options == SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options) =>
			Host.Send(go, methodName, value, true, options == SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) =>
			Host.Send(go, methodName, value, true, options == SendMessageOptions.RequireReceiver, true);

		public GameObject gameObject => go;
		public Transform transform => (Transform)go.comps[0];
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Light light => GetComponent<Light>();
		public Camera camera => GetComponent<Camera>();
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
	}

	public sealed class GameObject : GameThing
	{
		internal List<Component> comps = new List<Component>();
		internal bool prefab;
		public string tag = "Untagged";
		public int layer;
		public bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			Host.objects.Add(this);
		}

		internal override GameObject go => this;
		internal bool live => active && !prefab && !destroyed;

		public Component AddComponent(System.Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			comps.Add(c);
			Host.Wake(this);
			return c;
		}
		public Component AddComponent(string type) => AddComponent(AppDomain.CurrentDomain.GetAssemblies()
			.Select(a => a.GetTypes().FirstOrDefault(t => t.Name == type && t.IsSubclassOf(typeof(Component)))).First(t => t != null));
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (var k in transform.kids) k.gameObject.SetActiveRecursively(state);
			Host.Wake(this);
		}

		public static GameObject Find(string name)
		{
			var path = name.Split('/');
			return Host.Live().FirstOrDefault(g =>
			{
				var t = g.transform;
				for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
					if (!t || t.name != path[i]) return false;
				return true;
			});
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Host.Live().FirstOrDefault(g => g.tag == tag);
	}

	public class Component : GameThing
	{
		internal GameObject owner;
		internal override GameObject go => owner;
		public override string name { get => owner.name; set => owner.name = value; }
		public string tag { get => owner.tag; set => owner.tag = value; }
		public bool CompareTag(string tag) => owner.tag == tag;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		/// <summary>
		/// Returns nothing here, unlike Unity, whose StartCoroutine returns a Coroutine that can be
		/// yielded on or stopped.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Has no effect in this stub, where AddComponent adds no required component, unlike Unity,
	/// which adds the named component along with the script.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(System.Type type) { } }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

	/// <summary>Position and rotation, local to the parent; no scale.</summary>
	public class Transform : Component
	{
		internal Transform p;
		internal List<Transform> kids = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Keeps the world position and rotation, as the engine does.
		public Transform parent
		{
			get => p;
			set
			{
				var (pos, rot) = (position, rotation);
				p?.kids.Remove(this);
				p = value;
				p?.kids.Add(this);
				(position, rotation) = (pos, rot);
			}
		}

		public Vector3 position
		{
			get => p ? p.TransformPoint(localPosition) : localPosition;
			set => localPosition = p ? Quaternion.Inverse(p.rotation) * (value - p.position) : value;
		}

		public Quaternion rotation
		{
			get => p ? p.rotation * localRotation : localRotation;
			set => localRotation = p ? Quaternion.Inverse(p.rotation) * value : value;
		}

		public Vector3 localEulerAngles
		{
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
		public void Translate(Vector3 translation, Space relativeTo) =>
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);
	}
}
