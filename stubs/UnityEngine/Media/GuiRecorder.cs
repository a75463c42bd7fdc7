// Stand-in engine's list of this frame's GUI draws (UnityEngine.StandIn); the player calls BeginFrame before OnGUI.
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
	public static class GuiRecorder
	{
		public static readonly List<GuiDraw> Draws = new List<GuiDraw>();

		public static void BeginFrame()
		{
			Draws.Clear();
			GUI.Reset();
		}
	}
}
