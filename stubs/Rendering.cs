// Stand-in for the Unity 4.x engine (UnityEngine): the camera, sprites, sprite renderers and text meshes.
// No renderer is rebuilt: these are values, and the host's `show` prints what would be on screen.
// Written from the calls in src/; not Unity's own code.
namespace UnityEngine
{
	/// <summary>An orthographic camera over the 720 x 1280 portrait screen.</summary>
	public class Camera : Behaviour
	{
		const float orthographicSize = 5f;

		/// <summary>The first camera of the scene (the boot scene's "Main Camera").</summary>
		public static Camera main
		{
			get
			{
				foreach(GameObject go in Engine.Objects)
				{
					Camera cam = go.GetComponent<Camera>();
					if(cam != null && go.activeInHierarchy) return cam;
				}
				return null;
			}
		}

		float _HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2 * _HalfWidth, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2 * _HalfWidth) + 0.5f, (w.y - p.y) / (2 * orthographicSize) + 0.5f, w.z - p.z);
		}
	}

	/// <summary>A sprite: its size is the placeholder's pixels / 100 units, centred on its pivot.</summary>
	public class Sprite : Object
	{
		internal float m_width, m_height;

		internal Sprite(string name, int widthPixels, int heightPixels)
		{
			this.name = name;
			m_width = widthPixels / 100f;
			m_height = heightPixels / 100f;
		}

		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(m_width, m_height, 0)); } }
	}

	public class Renderer : Component
	{
		public int sortingLayerID;
		public int sortingOrder;

		/// <summary>The world box of what is drawn.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		public override Bounds bounds
		{
			get
			{
				if(sprite == null) return base.bounds;
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(sprite.m_width * System.Math.Abs(scale.x), sprite.m_height * System.Math.Abs(scale.y), 0));
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}
