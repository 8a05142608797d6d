// A plain stand-in for the Unity engine: assets, renderers, cameras, physics and audio. Nothing
// is drawn, simulated or heard; the values are kept for the scripts and the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; name = source.name; }
	}

	public class Sprite : Object { }
	public class Font : Object { }
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		Color[] pixels;
		int width;
		public Texture2D(int width, int height) { this.width = width; pixels = new Color[width * height]; }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public void Apply() { }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			isPlaying = true;
			if (clip) Host.Sounds.Add(clip.name);
		}
		public void Pause() { isPlaying = false; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { if (clip) Host.Sounds.Add(clip.name); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		/// <summary>Given by the host as the mesh's size.</summary>
		public Bounds bounds;
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = Color.white;
	}

	public class Light : Behaviour { }

	public class Camera : Behaviour
	{
		const float orthographicSize = 5f;
		public Color backgroundColor;

		/// <summary>
		/// This stub returns the first enabled camera on an active object, unlike Unity, which
		/// returns the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.scene)
				{
					Camera c = go.GetComponent<Camera>();
					if (c && c.enabled && go.activeInHierarchy) return c;
				}
				return null;
			}
		}

		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(d.x / UnitsPerPixel + Screen.width / 2f, d.y / UnitsPerPixel + Screen.height / 2f, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.position + new Vector3((p.x - Screen.width / 2f) * UnitsPerPixel, (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		/// <summary>The host's reading: the force and centre of the last explosion.</summary>
		public float explosionForce;
		public Vector3 explosionPosition;

		/// <summary>
		/// This stub ignores radius and upwardsModifier and moves nothing, unlike Unity, which
		/// pushes the body with a force that falls off within the radius.
		/// </summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
		{
			explosionForce = force;
			explosionPosition = position;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collision(Rigidbody body, Vector3 point)
		{
			rigidbody = body;
			contacts = new ContactPoint[] { new ContactPoint { point = point } };
		}
		public Rigidbody rigidbody { get; private set; }
		public Transform transform { get { return rigidbody.transform; } }
		public GameObject gameObject { get { return rigidbody.gameObject; } }
		public ContactPoint[] contacts { get; private set; }
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public class GUILayoutOption { }

	public static class GUI
	{
		public static GUISkin skin;
		public static void Label(Rect position, string text, GUIStyle style) { Host.Labels.Add(text); }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void FlexibleSpace() { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Host.Labels.Add(text); }
		public static void Label(Texture image, params GUILayoutOption[] options) { }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}
}
