// Stand-in for the Unity engine's Camera: an orthographic camera looking along +z, without rotation.
// Screen and world points convert through its position, orthographicSize and the engine's screen size;
// Render draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture;

		/// <summary>The first active, enabled camera on an object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects)
				{
					if (go == null || !go.activeInHierarchy || go.tag != "MainCamera")
					{
						continue;
					}
					foreach (Camera cam in go.GetComponents<Camera>())
					{
						if (cam != null && cam.enabled)
						{
							return cam;
						}
					}
				}
				return null;
			}
		}

		/// <summary>Every active, enabled camera, in creation order.</summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (GameObject go in Engine.SceneObjects)
				{
					if (go == null || !go.activeInHierarchy)
					{
						continue;
					}
					foreach (Camera cam in go.GetComponents<Camera>())
					{
						if (cam != null && cam.enabled)
						{
							list.Add(cam);
						}
					}
				}
				return list.ToArray();
			}
		}

		// World units per screen pixel.
		float UnitsPerPixel
		{
			get { return 2f * orthographicSize / Engine.ScreenHeight; }
		}

		public void Render()
		{
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			float k = UnitsPerPixel;
			return new Vector3(cam.x + (position.x - Engine.ScreenWidth / 2f) * k, cam.y + (position.y - Engine.ScreenHeight / 2f) * k, cam.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			float k = UnitsPerPixel;
			return new Vector3((position.x - cam.x) / k + Engine.ScreenWidth / 2f, (position.y - cam.y) / k + Engine.ScreenHeight / 2f, position.z - cam.z);
		}

		/// <summary>A ray from the camera plane through the screen point, along +z.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
			return new Ray(new Vector3(p.x, p.y, transform.position.z), new Vector3(0f, 0f, 1f));
		}
	}
}
