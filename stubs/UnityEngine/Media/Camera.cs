// Stand-in for Unity's Camera: projection from its transform (looks down +z, left-handed), screen pixels with y up.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f;
		public bool orthographic;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float far { get { return farClipPlane; } set { farClipPlane = value; } }
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in Enabled())
				{
					if (c.gameObject.tag == "MainCamera")
						return c;
					// With no enabled camera tagged MainCamera, this falls back to the first
					// enabled camera in scene order, unlike Unity, which gives null.
					if (first == null)
						first = c;
				}
				return first;
			}
		}

		/// <summary>
		/// This always gives main here, unlike Unity, where current is the camera now rendering.
		/// </summary>
		public static Camera current { get { return main; } }

		internal static IEnumerable<Camera> Enabled()
		{
			foreach (GameObject go in Player.SceneObjects)
			{
				Camera c = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
				if (c != null && c.enabled)
					yield return c;
			}
		}

		// half width and height of the view at depth z
		Vector2 Half(float z)
		{
			float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 h = Half(l.z);
			return new Vector3(0.5f + l.x / (2f * h.x), 0.5f + l.y / (2f * h.y), l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 h = Half(v.z);
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2f * h.x, (v.y - 0.5f) * 2f * h.y, v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			Rect r = pixelRect;
			return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 v = ScreenToViewportPoint(s);
			Vector3 o = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
	}
}
