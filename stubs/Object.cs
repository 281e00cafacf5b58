// Stand-in for the Unity 4.x engine (UnityEngine): objects, game objects, components and the transform hierarchy.
// Written from the calls in src/; not Unity's own code. A destroyed object compares equal to null and is false.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool _IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = _IsNull(a), bNull = _IsNull(b);
			return (aNull || bNull) ? (aNull && bNull) : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !_IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && _IsNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original)
		{
			if(ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			// Only a GameObject can be copied here, and any other Object, a component included,
			// throws. Unity instead also clones a component together with its game object and
			// returns the copied component.
			if(go == null) throw new ArgumentException("Only GameObjects are instantiated by this stand-in.");
			return Engine.Clone(go);
		}

		public static void Destroy(Object obj)
		{
			if(!_IsNull(obj)) Engine.s_toDestroy.Add(obj);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		int m_layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool isAsset)
		{
			this.name = name;
			m_isAsset = isAsset;
			if(!isAsset) Engine.s_objects.Add(this);
			m_transform = (Transform)_Attach(new Transform());
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		public int layer { get { return m_layer; } set { m_layer = value; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
		}
		/// <summary>
		/// Only the flag changes in this stub, so no OnEnable or OnDisable reaches the behaviours,
		/// unlike Unity.
		/// </summary>
		public void SetActive(bool value) { m_activeSelf = value; }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component
		{
			Component c = _Attach((Component)Activator.CreateInstance(typeof(T)));
			if(c is MonoBehaviour && !m_isAsset) Engine.Awake((MonoBehaviour)c);
			return (T)c;
		}

		internal Component _Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
			if(c is MonoBehaviour && !m_isAsset) Engine.s_behaviours.Add((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach(Component c in m_components)
			{
				if(c is T && !c.m_destroyed) return (T)c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			_Collect(found, includeInactive);
			return found.ToArray();
		}

		void _Collect<T>(List<T> found, bool includeInactive) where T : Component
		{
			if(!includeInactive && !activeInHierarchy) return;
			foreach(Component c in m_components)
			{
				if(c is T && !c.m_destroyed) found.Add((T)c);
			}
			foreach(Transform child in m_transform.m_children) child.gameObject._Collect(found, includeInactive);
		}

		/// <summary>Finds an active object of the scene by name.</summary>
		public static GameObject Find(string name)
		{
			// The name is matched whole, so a path such as "a/b" finds nothing here, unlike Unity,
			// which walks the hierarchy when the name holds a slash.
			foreach(GameObject go in Engine.s_objects)
			{
				if(!go.m_destroyed && go.activeInHierarchy && go.name == name) return go;
			}
			return null;
		}

		internal string Path
		{
			get { return m_transform.m_parent == null ? name : m_transform.m_parent.gameObject.Path + "/" + name; }
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		/// <summary>Called on the copy that Instantiate made with MemberwiseClone, to give it state of its own.</summary>
		internal virtual void OnCloned() { }
		internal Component CloneRaw() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;
	}

	public class Transform : Component
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition;
		Vector3 m_localScale = Vector3.one;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localEulerAngles;

		internal override void OnCloned() { m_children = new List<Transform>(); m_parent = null; }

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 worldPos = position, worldScale = lossyScale;
				if(m_parent != null) m_parent.m_children.Remove(this);
				m_parent = value;
				if(value != null) value.m_children.Add(this);
				position = worldPos;
				m_localScale = value == null ? worldScale : _Divide(worldScale, value.lossyScale);
			}
		}

		/// <summary>Sets the parent and keeps the local values (as Instantiate's copies do).</summary>
		internal void _SetParentLocal(Transform value)
		{
			m_parent = value;
			value.m_children.Add(this);
		}

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		/// <summary>
		/// The rotation read and set here is the local one, with no parent's rotation combined,
		/// unlike Unity, where it is the world rotation.
		/// </summary>
		public Quaternion rotation { get { return m_localRotation; } set { m_localRotation = value; } }
		/// <summary>
		/// The Euler angles are a field of their own and are not kept in step with localRotation,
		/// unlike Unity, which derives each from the other.
		/// </summary>
		public Vector3 localEulerAngles { get { return m_localEulerAngles; } set { m_localEulerAngles = value; } }

		internal Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, m_localPosition); }
			set { m_localPosition = m_parent == null ? value : _Divide(value - m_parent.position, m_parent.lossyScale); }
		}

		static Vector3 _Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		/// <summary>Moves by the vector in the object's own space (no rotation is applied by the stand-in).</summary>
		public void Translate(Vector3 translation) { position = position + translation; }

		/// <summary>Finds a descendant by the path "a/b" (names may hold spaces).</summary>
		public Transform FindChild(string path)
		{
			Transform current = this;
			foreach(string part in path.Split('/'))
			{
				Transform next = null;
				foreach(Transform child in current.m_children)
				{
					if(!child.gameObject.m_destroyed && child.gameObject.name == part) { next = child; break; }
				}
				if(next == null) return null;
				current = next;
			}
			return current;
		}

		public Transform Find(string path) { return FindChild(path); }

	}
}
