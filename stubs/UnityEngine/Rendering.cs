// Stand-in for the Unity engine (UnityEngine renderers, materials, textures, sprites, TextMesh): they keep the values the scripts set and give them back; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Material() { }
		public Material(Material _source) { foreach (var v in _source.values) values[v.Key] = v.Value; name = _source.name; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetFloat(string _name, float _value) { values[_name] = _value; }
		public float GetFloat(string _name) { return values.TryGetValue(_name, out object v) ? (float)v : 0; }
		public void SetColor(string _name, Color _value) { values[_name] = _value; }
		public Color GetColor(string _name) { return values.TryGetValue(_name, out object v) ? (Color)v : new Color(1, 1, 1, 1); }
		public void SetVector(string _name, Vector4 _value) { values[_name] = _value; }
		public void SetTexture(string _name, Texture _value) { values[_name] = _value; }
	}

	public class Renderer : Component
	{
		Material[] mats = { new Material() };
		public string sortingLayerName = "Default";
		public int sortingOrder;

		/// <summary>
		/// Unlike Unity, where reading material gives this renderer its own copy of the shared
		/// material, this stub returns the shared one itself, so a change shows through
		/// sharedMaterial too.
		/// </summary>
		public Material material { get { return mats[0]; } set { mats = new[] { value }; } }
		public Material sharedMaterial { get { return mats[0]; } set { mats = new[] { value }; } }
		// as in Unity, a copy of the array: set it back to change it
		public Material[] materials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }
		public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }
		/// <summary>
		/// Unity fits these bounds to the rendered mesh; this stub always gives a one-unit box
		/// centred on the object's position.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int _width, int _height) { width = _width; height = _height; }
		/// <summary>
		/// In this stub, SetPixel and Apply store nothing, so no pixel can be read back, unlike
		/// Unity.
		/// </summary>
		public void SetPixel(int _x, int _y, Color _color) { }
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D _texture, Rect _rect, Vector2 _pivot)
		{
			return new Sprite { texture = _texture };
		}
	}
}
