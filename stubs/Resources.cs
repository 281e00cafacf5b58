// Stand-in for the Unity 4.x engine (UnityEngine): Resources, read from Assets/Resources beside the program.
// A prefab is a plain-text file `<path>.prefab` (one object a line: `<child path> | <field> | ...`, the root as `.`);
// a sprite is a blank PNG `<path>.png` whose pixel size is its size; a sheet is a folder of such PNGs.
// Written from the calls in src/ and the project's view format; not Unity's own code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"); } }

		public static Object Load(string path)
		{
			Object asset;
			if(s_cache.TryGetValue(path, out asset)) return asset;
			string file = Path.Combine(Root, path);
			if(File.Exists(file + ".prefab")) asset = _LoadPrefab(path, file + ".prefab");
			else if(File.Exists(file + ".png")) asset = _LoadSprite(file + ".png");
			if(asset != null) s_cache[path] = asset;
			return asset;
		}

		/// <summary>
		/// The type does not choose the file: a prefab wins over a PNG at the same path, and the
		/// cache is keyed by path alone. Load&lt;Sprite&gt; then gives null, unlike Unity, which
		/// finds an asset of the asked type.
		/// </summary>
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = Path.Combine(Root, path);
			if(!Directory.Exists(folder)) return new T[0];
			return Directory.GetFiles(folder).Select(f => Path.GetFileNameWithoutExtension(f)).OrderBy(n => n, StringComparer.Ordinal)
				.Select(n => Load(path + "/" + n) as T).Where(a => a != null).ToArray();
		}

		static Sprite _LoadSprite(string file)
		{
			byte[] header = new byte[24];
			using(FileStream stream = File.OpenRead(file)) stream.Read(header, 0, 24);
			int width = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
			int height = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
			return new Sprite(Path.GetFileNameWithoutExtension(file), width, height);
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static GameObject _LoadPrefab(string path, string file)
		{
			GameObject root = null;
			foreach(string line in File.ReadAllLines(file))
			{
				if(line.Trim().Length == 0 || line.StartsWith("#")) continue;
				string[] fields = line.Split('|').Select(f => f.Trim()).ToArray();
				GameObject go;
				if(fields[0] == ".")
				{
					go = root = new GameObject(Path.GetFileName(path), true);
				}
				else
				{
					int slash = fields[0].LastIndexOf('/');
					Transform parent = slash < 0 ? root.transform : root.transform.FindChild(fields[0].Substring(0, slash));
					go = new GameObject(fields[0].Substring(slash + 1), true);
					go.transform._SetParentLocal(parent);
				}
				for(int i = 1; i < fields.Length; ++i) _ApplyField(go, fields[i]);
			}
			return root;
		}

		static void _ApplyField(GameObject go, string field)
		{
			string[] w = field.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int at = Array.IndexOf(w, "center");
			Vector2 center = at < 0 ? Vector2.zero : new Vector2(F(w[at + 1]), F(w[at + 2]));
			switch(w[0])
			{
			case "pos": go.transform.localPosition = new Vector3(F(w[1]), F(w[2]), F(w[3])); break;
			case "scale": go.transform.localScale = new Vector3(F(w[1]), F(w[2]), F(w[3])); break;
			case "layer": go.layer = int.Parse(w[1]); break;
			case "inactive": go.SetActive(false); break;
			case "SpriteRenderer":
				SpriteRenderer sr = (SpriteRenderer)go._Attach(new SpriteRenderer());
				int alpha = Array.IndexOf(w, "alpha");
				if(w.Length > 1 && w[1] != "alpha") sr.sprite = Load<Sprite>(w[1]);
				if(alpha > 0) sr.color = new Color(1, 1, 1, F(w[alpha + 1]));
				break;
			case "TextMesh": ((TextMesh)go._Attach(new TextMesh())).text = field.Substring(w[0].Length).Trim(); break;
			case "BoxCollider2D":
				BoxCollider2D box = (BoxCollider2D)go._Attach(new BoxCollider2D());
				box.size = new Vector2(F(w[1]), F(w[2]));
				box.center = center;
				box.isTrigger = w.Contains("trigger");
				break;
			case "CircleCollider2D":
				CircleCollider2D circle = (CircleCollider2D)go._Attach(new CircleCollider2D());
				circle.radius = F(w[1]);
				circle.center = center;
				circle.isTrigger = w.Contains("trigger");
				break;
			case "AudioSource":
				AudioSource source = (AudioSource)go._Attach(new AudioSource());
				source.clip = new AudioClip { name = w[1], m_length = F(w[2]) };
				source.loop = w.Contains("loop");
				break;
			case "ParticleSystem":
				ParticleSystem particles = (ParticleSystem)go._Attach(new ParticleSystem());
				particles.duration = F(w[1]);
				particles.loop = w.Contains("loop");
				break;
			default:
				Type script = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(w[0])).FirstOrDefault(t => t != null);
				if(script == null || !typeof(MonoBehaviour).IsAssignableFrom(script)) throw new InvalidDataException("Unknown prefab field: " + field);
				go._Attach((Component)Activator.CreateInstance(script));
				break;
			}
		}
	}
}
