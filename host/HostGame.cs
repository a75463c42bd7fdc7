// The host's frame loop and typed commands, shared by the start (Program) and the tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

public class HostGame
{
	static readonly string[] s_vWorldObjects = { "Mouse", "Cheese", "Rat", "Cat", "Dog", "Door", "Button", "Fan", "Grass", "Obstacle_1x1",
		"feedback_obj", "sprite_weak", "sprite_strong",	// an icon, a smell particle (normal, strong)
		"scene_mouse_win", "scene_mouse_lose", "scene_rat_win", "Star_1", "Star_2", "Star_3", "ImprovedResult_r", "ImprovedResult_s",	// final cuts, score
		"obj_featureCut_door", "obj_featureCut_rat", "obj_featureCut_cat", "obj_featureCut_dog", "obj_featureCut_fan" };	// feature cuts
	readonly Dictionary<int, Vector2> m_dictFingers = new Dictionary<int, Vector2>();
	readonly HashSet<int> m_setNewFingers = new HashSet<int>();

	public HostGame(string sPrefsPath, bool bDevelopment, string sLevelsDir = null)
	{
		Player.Reset();
		Player.PrefsPath = sPrefsPath;
		Player.DevelopmentBuild = bDevelopment;
		Player.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		Player.SceneBuilder = new HostScenes(sLevelsDir ?? Path.Combine(AppContext.BaseDirectory, "levels")).Build;
		Player.LoadScene("scene_zero");
	}

	public bool Quit { get { return Player.QuitRequested; } }

	/// One frame with the fingers held now (GUI pixels, y down, turned into screen pixels, y up).
	public void Frame()
	{
		List<Touch> vTouches = new List<Touch>();
		foreach (KeyValuePair<int, Vector2> finger in m_dictFingers)
		{
			Touch touch = new Touch();
			touch.fingerId = finger.Key;
			touch.position = new Vector2(finger.Value.x, Screen.height - finger.Value.y);
			touch.phase = m_setNewFingers.Contains(finger.Key) ? TouchPhase.Began : TouchPhase.Moved;
			vTouches.Add(touch);
		}
		m_setNewFingers.Clear();
		Player.SetTouches(vTouches);
		Player.Frame();
	}

	public void Frames(int iCount)
	{
		for (int i = 0; i < iCount && !Quit; i++) Frame();
	}

	public void Press(float x, float y, int iFinger = 0) { m_dictFingers[iFinger] = new Vector2(x, y); m_setNewFingers.Add(iFinger); Frame(); }
	public void Move(float x, float y, int iFinger = 0) { m_dictFingers[iFinger] = new Vector2(x, y); Frame(); }
	public void Release(int iFinger = 0) { m_dictFingers.Remove(iFinger); Frame(); }
	public void Tap(float x, float y) { Press(x, y); Frame(); Release(); Frame(); }

	public void Key(KeyCode eKey)
	{
		Player.PressKey(eKey);
		Frame();
		Player.ReleaseKey(eKey);
		Frame();
	}

	/// Runs one typed command; what it prints goes to rOut.
	public void Run(string sLine, TextWriter rOut)
	{
		string[] vArgs = sLine.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (vArgs.Length == 0 || vArgs[0].StartsWith("#")) return;
		Func<int, float> arg = i => float.Parse(vArgs[i], CultureInfo.InvariantCulture);
		int iFinger = vArgs.Length > 3 ? (int)arg(3) : 0;
		switch (vArgs[0])
		{
		case "frames": Frames(vArgs.Length > 1 ? (int)arg(1) : 1); break;
		case "tap": Tap(arg(1), arg(2)); break;
		case "press": Press(arg(1), arg(2), iFinger); break;
		case "move": Move(arg(1), arg(2), iFinger); break;
		case "release": Release(vArgs.Length > 1 ? (int)arg(1) : 0); break;
		case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), vArgs[1], true)); break;
		case "keydown": Player.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), vArgs[1], true)); Frame(); break;
		case "keyup": Player.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), vArgs[1], true)); Frame(); break;
		case "pause": Player.SendToAll("OnApplicationPause", true); Player.SendToAll("OnApplicationFocus", false); break;
		case "resume": Player.SendToAll("OnApplicationPause", false); Player.SendToAll("OnApplicationFocus", true); break;
		case "screen": PrintScreen(rOut); break;
		case "quit": Application.Quit(); break;
		default: rOut.WriteLine("unknown command: " + vArgs[0]); break;
		}
		if (Quit) rOut.WriteLine("quit");
	}

	/// The GUI draws of the last frame, back to front, and where the named world objects are on screen.
	public void PrintScreen(TextWriter rOut)
	{
		rOut.WriteLine(string.Format(CultureInfo.InvariantCulture, "scene {0} time {1:0.00} timeScale {2}", Player.CurrentScene, Time.time, Time.timeScale));
		foreach (GuiDraw draw in GuiRecorder.Draws.OrderByDescending(d => d.Depth))
		{
			string sWhat = draw.Text != null ? "label \"" + draw.Text + "\"" : "tex " + draw.Texture;
			rOut.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} at {1:0} {2:0} size {3:0} {4:0} alpha {5:0.00}",
				sWhat, draw.Rect.x, draw.Rect.y, draw.Rect.width, draw.Rect.height, draw.Alpha));
		}
		Camera rCamera = Camera.main;
		if (rCamera == null) return;
		foreach (Vector3[] vLine in Player.DebugLines)
		{
			Vector3 vFrom = rCamera.WorldToScreenPoint(vLine[0]), vTo = rCamera.WorldToScreenPoint(vLine[1]);
			rOut.WriteLine(string.Format(CultureInfo.InvariantCulture, "  debug line {0:0} {1:0} to {2:0} {3:0}", vFrom.x, Screen.height - vFrom.y, vTo.x, Screen.height - vTo.y));
		}
		List<GameObject> vActive = Player.SceneObjects.Where(g => g.activeInHierarchy).ToList();
		foreach (string sName in s_vWorldObjects)
			foreach (GameObject rObject in vActive.Where(g => g.name == sName))
			{
				Vector3 vScreen = rCamera.WorldToScreenPoint(rObject.transform.position);
				// what it shows: its own animation clip (score stars, "improved" banner), the feedback icon's texture, or its model's motion and lit LEDs
				string sShows = rObject.animation != null && rObject.animation.clip != null ? " clip " + rObject.animation.clip.name + (rObject.animation.isPlaying ? " playing" : "")
					: sName == "feedback_obj" && rObject.renderer.material.mainTexture != null ? " tex " + rObject.renderer.material.mainTexture.name : Motion(rObject) + Leds(rObject);
				rOut.WriteLine(string.Format(CultureInfo.InvariantCulture, "  object {0} at {1:0} {2:0}{3}", sName, vScreen.x, Screen.height - vScreen.y, sShows));
			}
	}

	/// The LEDs a door or fan shows (its channel's <led>N_on or _off), and whether a button is pressed.
	static string Leds(GameObject rObject)
	{
		string sLeds = "";
		foreach (Transform rChild in rObject.transform)
			if (rChild.gameObject.active && (rChild.name.Contains("_led") || rChild.name.StartsWith("button_")))
				sLeds += " " + rChild.name;
		return sLeds;
	}

	/// What an actor's model (its animated child) shows: the motion it plays, or "hidden".
	static string Motion(GameObject rObject)
	{
		foreach (Transform rChild in rObject.transform)
		{
			Animation rAnimation = rChild.gameObject.animation;
			if (rAnimation == null) continue;
			if (!rChild.gameObject.active) return " hidden";
			foreach (string sMotion in CM_Utils.m_sdictMotionSetNames.Values)
				if (rAnimation.IsPlaying(sMotion)) return " plays " + sMotion;
		}
		return "";
	}
}
