// Stand-in for Unity's immediate-mode GUI: records each draw (UnityEngine.StandIn.GuiRecorder); nothing is rendered.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		static readonly Stack<Vector2> s_vGroups = new Stack<Vector2>();
		static Vector2 s_vOffset;

		internal static void Reset()
		{
			color = Color.white;
			depth = 0;
			s_vGroups.Clear();
			s_vOffset = Vector2.zero;
		}

		public static void BeginGroup(Rect position)
		{
			s_vGroups.Push(s_vOffset);
			s_vOffset += new Vector2(position.x, position.y);
		}

		public static void EndGroup()
		{
			if (s_vGroups.Count > 0)
				s_vOffset = s_vGroups.Pop();
		}

		static void Record(Rect r, Texture image, Rect texCoords, string text)
		{
			GuiRecorder.Draws.Add(new GuiDraw
			{
				Texture = image != null ? image.name : null, Rect = new Rect(r.x + s_vOffset.x, r.y + s_vOffset.y, r.width, r.height),
				TexCoords = texCoords, Alpha = color.a, Color = color, Text = text, Depth = depth
			});
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend = true)
		{
			Record(position, image, texCoords, null);
		}

		public static void Label(Rect position, string text) { Record(position, null, new Rect(), text); }

		/// <summary>
		/// The style is ignored, so this records the same draw as Label without one.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Record(position, null, new Rect(), text); }
	}
}
