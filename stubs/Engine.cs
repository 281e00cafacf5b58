// Stand-in for the Unity 4.x engine (UnityEngine): the player loop that a Unity player runs. The host and the tests
// call Engine.Frame() once a frame and feed the phone's touches; everything else is the game's own code.
// Written from the calls in src/; not Unity's own code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static List<Object> s_toDestroy = new List<Object>();
		static HashSet<long> s_contacts = new HashSet<long>();
		static Collider2D s_mouseDownCollider;
		static readonly Queue<Input.TouchState[]> s_inputSteps = new Queue<Input.TouchState[]>();
		const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>Set by Application.Quit: the host's loop ends.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Destroys the scene (OnDestroy is sent) and resets the clocks, as a new start of the player does.</summary>
		public static void Reset()
		{
			s_toDestroy.Clear();
			s_toDestroy.AddRange(s_objects.FindAll(go => go.m_transform.m_parent == null));
			_DestroyPending();
			s_contacts.Clear(); s_inputSteps.Clear();
			s_mouseDownCollider = null;
			Resources.s_cache.Clear();
			Time.time = 0; Application.targetFrameRate = -1; QuitRequested = false;
			Input.s_touches = new Input.TouchState[0]; Input.s_escape = false; Input.s_escapeQueued = false;
		}

		/// <summary>A touch at screen pixels (x, y): began in the next frame, ended in the one after.</summary>
		public static void Tap(float x, float y)
		{
			Vector2 p = new Vector2(x, y);
			s_inputSteps.Enqueue(new[] { new Input.TouchState(p, TouchPhase.Began) });
			s_inputSteps.Enqueue(new[] { new Input.TouchState(p, TouchPhase.Ended) });
		}

		/// <summary>A finger put down at (x1, y1), dragged over some frames and lifted at (x2, y2).</summary>
		public static void Swipe(float x1, float y1, float x2, float y2)
		{
			const int STEPS = 6;
			s_inputSteps.Enqueue(new[] { new Input.TouchState(new Vector2(x1, y1), TouchPhase.Began) });
			for(int i = 1; i <= STEPS; ++i)
			{
				float t = (float)i / STEPS;
				Vector2 p = new Vector2(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t);
				s_inputSteps.Enqueue(new[] { new Input.TouchState(p, i == STEPS ? TouchPhase.Ended : TouchPhase.Moved) });
			}
		}

		/// <summary>The phone's Back key, down in the next frame.</summary>
		public static void Back() { Input.s_escapeQueued = true; }

		/// <summary>True while fed touches are still waiting for their frames.</summary>
		public static bool InputPending { get { return s_inputSteps.Count > 0 || Input.s_escapeQueued; } }

		/// <summary>Runs one frame: input, Start, Update, mouse and trigger messages, sound and effect clocks, destruction, time.</summary>
		public static void Frame()
		{
			Input.s_touches = s_inputSteps.Count > 0 ? s_inputSteps.Dequeue() : new Input.TouchState[0];
			Input.s_escape = Input.s_escapeQueued;
			Input.s_escapeQueued = false;
			float dt = Time.deltaTime;

			_MouseMessages();
			foreach(MonoBehaviour b in s_behaviours.ToArray())
			{
				if(_Receives(b) && !b.m_started) { b.m_started = true; Send(b, "Start"); }
			}
			foreach(MonoBehaviour b in s_behaviours.ToArray())
			{
				if(_Receives(b) && b.m_started) Send(b, "Update");
			}
			_TriggerMessages();
			foreach(GameObject go in s_objects.ToArray())
			{
				if(go.m_destroyed || !go.activeInHierarchy) continue;
				foreach(Component c in go.m_components.ToArray())
				{
					ITicking ticking = c as ITicking;
					if(ticking != null) ticking.Tick(dt);
				}
			}
			_DestroyPending();
			Time.time += dt;
		}

		/// <summary>Calls Application.Quit's message on every behaviour, as the player does when it closes.</summary>
		public static void Quit()
		{
			foreach(MonoBehaviour b in s_behaviours.ToArray())
			{
				if(!b.m_destroyed) Send(b, "OnApplicationQuit");
			}
		}

		/// <summary>Every object of the scene, for the host's screen listing.</summary>
		public static IEnumerable<GameObject> Objects
		{
			get
			{
				foreach(GameObject go in s_objects) if(!go.m_destroyed) yield return go;
			}
		}

		/// <summary>The hierarchy path of an object, "Root/Child".</summary>
		public static string PathOf(GameObject go) { return go.Path; }

		static bool _Receives(MonoBehaviour b)
		{
			return !b.m_destroyed && b.gameObject.activeInHierarchy;
		}

		internal static void Awake(MonoBehaviour b) { Send(b, "Awake"); }

		internal static void Send(MonoBehaviour b, string message, params object[] args)
		{
			for(Type t = b.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(message, FLAGS | BindingFlags.DeclaredOnly);
				if(m != null && m.GetParameters().Length == args.Length)
				{
					try
					{
						m.Invoke(b, args);
					}
					catch(TargetInvocationException e)
					{
						Debug.LogError(e.InnerException.ToString());
					}
					return;
				}
			}
		}

		static void _SendAll(GameObject go, string message, params object[] args)
		{
			foreach(Component c in go.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if(b != null && _Receives(b)) Send(b, message, args);
			}
		}

		static void _MouseMessages()
		{
			if(Input.s_touches.Length == 0) return;
			Input.TouchState touch = Input.s_touches[0];
			Camera cam = Camera.main;
			if(cam == null) return;
			Collider2D[] hits = Physics2D.OverlapPointAll(cam.ScreenToWorldPoint(touch.position));
			Collider2D top = hits.Length > 0 ? hits[0] : null;
			if(touch.phase == TouchPhase.Began)
			{
				s_mouseDownCollider = top;
			}
			else if(touch.phase == TouchPhase.Ended)
			{
				if(top != null && top == s_mouseDownCollider) _SendAll(top.gameObject, "OnMouseUpAsButton");
				s_mouseDownCollider = null;
			}
		}

		static void _TriggerMessages()
		{
			List<Collider2D> colliders = Physics2D.ActiveColliders();
			HashSet<long> contacts = new HashSet<long>();
			for(int i = 0; i < colliders.Count; ++i)
			{
				for(int j = i + 1; j < colliders.Count; ++j)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if(!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					long key = ((long)a.m_id << 32) | (uint)b.m_id;
					contacts.Add(key);
					if(s_contacts.Contains(key)) continue;
					_SendAll(a.gameObject, "OnTriggerEnter2D", b);
					_SendAll(b.gameObject, "OnTriggerEnter2D", a);
				}
			}
			s_contacts = contacts;
		}

		static void _DestroyPending()
		{
			while(s_toDestroy.Count > 0)
			{
				Object[] pending = s_toDestroy.ToArray();
				s_toDestroy.Clear();
				foreach(Object obj in pending)
				{
					if(obj.m_destroyed) continue;
					GameObject go = obj as GameObject;
					if(go != null)
					{
						if(go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
						_DestroyTree(go);
					}
					else
					{
						Component c = (Component)obj;
						c.m_gameObject.m_components.Remove(c);
						_DestroyComponent(c);
					}
				}
			}
			s_objects.RemoveAll(o => o.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
		}

		static void _DestroyTree(GameObject go)
		{
			foreach(Transform child in go.m_transform.m_children.ToArray()) _DestroyTree(child.gameObject);
			foreach(Component c in go.m_components.ToArray()) _DestroyComponent(c);
			go.m_destroyed = true;
		}

		static void _DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if(b != null && !b.m_destroyed) Send(b, "OnDestroy");
			c.m_destroyed = true;
		}

		/// <summary>Instantiate: a deep copy of the tree, named "X(Clone)", put in the scene; scripts copied field by field.</summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			GameObject copy = _CloneTree(original, null, map, scripts);
			copy.name = original.name + "(Clone)";
			foreach(MonoBehaviour b in scripts)
			{
				for(Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach(FieldInfo f in t.GetFields(FLAGS | BindingFlags.DeclaredOnly))
					{
						Object value = f.GetValue(b) as Object;
						Object mapped;
						if(value != null && map.TryGetValue(value, out mapped)) f.SetValue(b, mapped);
					}
				}
			}
			foreach(MonoBehaviour b in scripts) Awake(b);
			return copy;
		}

		static GameObject _CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map, List<MonoBehaviour> scripts)
		{
			GameObject copy = new GameObject(original.name);
			copy.layer = original.layer;
			copy.m_activeSelf = original.m_activeSelf;
			copy.m_components.Clear();
			map[original] = copy;
			foreach(Component c in original.m_components)
			{
				Component cc = c.CloneRaw();
				cc.OnCloned();
				cc.m_gameObject = copy;
				copy.m_components.Add(cc);
				map[c] = cc;
				if(c is Transform) copy.m_transform = (Transform)cc;
				MonoBehaviour b = cc as MonoBehaviour;
				if(b != null) { b.m_started = false; s_behaviours.Add(b); scripts.Add(b); }
			}
			if(parent != null) copy.m_transform._SetParentLocal(parent);
			foreach(Transform child in original.m_transform.m_children) _CloneTree(child.gameObject, copy.m_transform, map, scripts);
			return copy;
		}
	}

	/// <summary>Built-in components whose clocks the player advances each frame (sound, particles, animation).</summary>
	internal interface ITicking
	{
		void Tick(float dt);
	}
}
