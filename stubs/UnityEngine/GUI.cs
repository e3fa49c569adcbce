// Stand-in of the Unity engine: GUI elements, text meshes, cameras and textures, without drawing.
namespace UnityEngine {

	public enum ScaleMode {
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	public class Texture : Object {
	}

	public sealed class Texture2D : Texture {
		internal byte[] bytes;
	}

	public class GUIElement : Behaviour {
	}

	public sealed class GUIText : GUIElement {
		public string text = "";
	}

	public sealed class GUITexture : GUIElement {
		public Texture texture;
	}

	public sealed class TextMesh : Component {
		public string text = "";
	}

	public sealed class Camera : Behaviour {
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		bool m_orthographic;
		bool m_aspectSet;
		float m_aspect;

		// The first enabled camera whose object is active and tagged "MainCamera".
		public static Camera main {
			get {
				foreach(GameObject go in Host.scene) {
					if(go.destroyed || go.IsAsset || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera camera = go.GetComponent<Camera>();
					if(camera != null && camera.enabled) return camera;
				}
				return null;
			}
		}

		public bool isOrthoGraphic { get { return m_orthographic; } set { m_orthographic = value; } }

		// The viewport's width over its height unless set.
		public float aspect {
			get { return m_aspectSet ? m_aspect : Screen.width * rect.width / (Screen.height * rect.height); }
			set { m_aspect = value; m_aspectSet = true; }
		}
	}
}
