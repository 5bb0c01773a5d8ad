// Stand-in for the Unity engine: the components, assets and value types that the scripts use.
// Nothing is drawn or heard: a sound is a log line, an animation clip only sets the alpha that the
// scene gives it.
using System;
using System.Globalization;

namespace UnityEngine {
	public class Material : Object {
		public Color color = Color.white;
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void Play() {
			Debug.Log("Sound: " + clip?.name);
		}

		public void PlayOneShot(AudioClip sound) {
			Debug.Log("Sound: " + sound?.name);
		}
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class CanvasGroup : Component {
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	/// <summary>clips lists "name:alpha" pairs: playing one of them sets the CanvasGroup's alpha; clip is the default.</summary>
	public class Animation : Behaviour {
		public string clip;
		public string clips = "";

		public void Play() {
			Play(clip);
		}

		public void Play(string animation) {
			foreach (string pair in clips.Split(',')) {
				string[] f = pair.Split(':');
				if (f[0] == animation) {
					GetComponent<CanvasGroup>().alpha = float.Parse(f[1], CultureInfo.InvariantCulture);
				}
			}
		}
	}

	public class Camera : Behaviour {
		/// <summary>
		/// Returns the first object with a Camera in scene order, unlike Unity, which looks for the
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject g in PlayerLoop.All()) {
					if (g.GetComponent<Camera>() != null) {
						return g.GetComponent<Camera>();
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Uses the screen position directly as the direction, with no camera projection, unlike
		/// Unity.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) {
			return new Ray { origin = transform.position, direction = new Vector3(position.x, position.y, 1) };
		}
	}

	public struct Ray {
		public Vector3 origin;
		public Vector3 direction;
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Physics {
		/// <summary>The scene has no colliders, so nothing is hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 up = new Vector3(0, 1, 0);

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static float Distance(Vector3 a, Vector3 b) {
			return (a - b).magnitude;
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			float distance = Distance(current, target);
			return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static readonly Quaternion identity = new Quaternion { w = 1 };

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			double half = angle * Math.PI / 360;
			Vector3 a = axis * (float)(Math.Sin(half) / axis.magnitude);
			return new Quaternion { x = a.x, y = a.y, z = a.z, w = (float)Math.Cos(half) };
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion {
				x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z
			};
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3}, {3:F3})", x, y, z, w);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color {
		public float r, g, b, a;
		public static readonly Color white = new Color(1, 1, 1);
		public static readonly Color green = new Color(0, 1, 0);

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public Color color = Color.white;
		public Sprite overrideSprite;
	}

	/// <summary>text is kept in step with the Text child that shows it.</summary>
	public class InputField : Component {
		string value = "";

		/// <summary>
		/// The setter writes to the child named "Text", so a field without that child throws. Unity
		/// instead uses the field's textComponent reference.
		/// </summary>
		public string text {
			get { return value; }
			set {
				this.value = value;
				transform.Find("Text").gameObject.GetComponent<Text>().text = value;
			}
		}
	}
}
