// Stand-in for the Unity engine: objects, game objects, components and transforms, with Unity's null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class ExecuteInEditMode : Attribute { }
	public class SerializeField : Attribute { }
	/// <summary>Marks a method that PUN may call by name over the network.</summary>
	public class RPC : Attribute { }

	public class Object
	{
		string _name = "";
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o) || o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
		/// <summary>
		/// Only a GameObject can be cloned here; any other Object, such as a component, throws
		/// InvalidCastException, while Unity clones the component's whole object and returns the
		/// copied component.
		/// </summary>
		public static Object Instantiate(Object original) => Engine.Clone((GameObject)original);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = Engine.Clone((GameObject)original);
			go.transform.position = position;
			go.transform.rotation = rotation;
			return go;
		}

		public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).keep = true;
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool keep, asset;
		bool _active = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.Register(this);
			foreach (Type t in types)
				AddComponent(t);
		}

		public GameObject gameObject => this;

		/// <summary>The object's own flag, as in Unity 3: a child keeps its own state under an inactive parent.</summary>
		public bool active
		{
			get { return _active; }
			set
			{
				// Neither OnEnable nor OnDisable is sent when the flag changes, unlike Unity.
				_active = value;
				if (value)
					Engine.AwakeAll(components.OfType<MonoBehaviour>().ToList());
			}
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null)
					AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b)
				Engine.AwakeAll(new List<MonoBehaviour> { b });
			return c;
		}

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

		public GUIText guiText => GetComponent<GUIText>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

		public void SendMessage(string method) => Engine.Send(this, method, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string method, object value) => Engine.Send(this, method, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string method, SendMessageOptions options) => Engine.Send(this, method, null, options);
		public void SendMessage(string method, object value, SendMessageOptions options) => Engine.Send(this, method, value, options);

		/// <summary>
		/// Only an exact name matches; Unity also accepts a path of names such as "a/b".
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.active && o.name == name);
		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.active && o.tag == tag).ToArray();
	}

	public class Component : Object
	{
		[NonSerialized] public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public GUIText guiText => gameObject.guiText;
		public GUITexture guiTexture => gameObject.guiTexture;
		public AudioSource audio => gameObject.audio;
		public Animation animation => gameObject.animation;
		public Renderer renderer => gameObject.renderer;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public ParticleEmitter particleEmitter => gameObject.particleEmitter;

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public void SendMessage(string method) => gameObject.SendMessage(method);
		public void SendMessage(string method, object value) => gameObject.SendMessage(method, value);
		public void SendMessage(string method, SendMessageOptions options) => gameObject.SendMessage(method, options);
		public void SendMessage(string method, object value, SendMessageOptions options) => gameObject.SendMessage(method, value, options);
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field, so changing it sends no OnEnable or OnDisable, unlike Unity's property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public void Invoke(string method, float time) => Engine.invokes.Add((this, method, Time.time + time));
		public void CancelInvoke(string method) => Engine.invokes.RemoveAll(i => i.b == this && i.method == method);
		public static void print(object message) => Console.WriteLine(message);
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting it keeps the world position and rotation.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				// Only position and rotation are restored; localScale stays as it was, while Unity
				// also keeps the world scale where it can.
				SetParent(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParent(Transform p)
		{
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
		}

		Vector3 lossyScale => _parent ? Vector3.Scale(_parent.lossyScale, localScale) : localScale;

		public Vector3 position
		{
			get { return _parent ? _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition) : localPosition; }
			set
			{
				if (!_parent)
				{
					localPosition = value;
					return;
				}
				Vector3 s = _parent.lossyScale, v = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
				localPosition = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return _parent ? _parent.rotation * localRotation : localRotation; }
			set { localRotation = _parent ? Quaternion.Inverse(_parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public void Translate(Vector3 v, Space space = Space.Self) => position += space == Space.Self ? rotation * v : v;
		public void Translate(float x, float y, float z, Space space = Space.Self) => Translate(new Vector3(x, y, z), space);

		/// <summary>A child by name, or a path of names such as "a/b".</summary>
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
				if ((t = t?.children.FirstOrDefault(c => c.name == part)) == null)
					return null;
			return t;
		}

		public int childCount => children.Count;
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
