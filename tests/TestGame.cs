using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Starts the game through the host, as the README's start command does, with a fresh PlayerPrefs file.
public class TestGame : HostGame
{
	public readonly string PrefsPath;

	/// <summary>
	/// FreshProcess runs as an argument to the base constructor, so the singletons are cleared
	/// before the host starts the game.
	/// </summary>
	public TestGame(string sPrefsPath = null, bool bDevelopment = false) : base(FreshProcess(sPrefsPath ?? NewPrefsPath()), bDevelopment)
	{
		PrefsPath = Player.PrefsPath;
	}

	/// A new start of the program: the game's singletons (a static field of the class's own type) are gone.
	static string FreshProcess(string sPrefsPath)
	{
		// Every static field whose type is the class declaring it is set to null; readonly and
		// const fields are left as they are.
		foreach (Type rType in typeof(CM_Utils).Assembly.GetTypes())
			foreach (FieldInfo rField in rType.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
				if (rField.FieldType == rType && !rField.IsInitOnly && !rField.IsLiteral) rField.SetValue(null, null);
		return sPrefsPath;
	}

	/// <summary>
	/// Each game gets a new file name, so no test reads another's saved progress.
	/// </summary>
	public static string NewPrefsPath() { return Path.Combine(Path.GetTempPath(), "prefs_" + Guid.NewGuid().ToString("N") + ".txt"); }

	/// <summary>
	/// One command per line, with their output discarded.
	/// </summary>
	public void Command(string sCommands) { foreach (string sLine in sCommands.Split('\n')) Run(sLine, TextWriter.Null); }

	/// What body writes to stderr (the stand-in writes there what a behaviour throws).
	public static string Stderr(Action body)
	{
		TextWriter rOld = Console.Error;
		StringWriter rErr = new StringWriter();
		Console.SetError(rErr);
		try { body(); }
		finally { Console.SetError(rOld); }
		return rErr.ToString();
	}

	public bool Draws(string sTexture) { return GuiRecorder.Draws.Any(d => d.Texture == sTexture); }

	/// From the main menu into level iLevel (0-based) of world 0, as a tap on its level-selection button does;
	/// back once sScene (default: the level) is built.
	public static TestGame InLevel(int iLevel, string sPrefsPath = null, bool bDevelopment = false, string sScene = null)
	{
		TestGame rGame = new TestGame(sPrefsPath, bDevelopment);
		rGame.FramesUntilScene("scene_mainmenu");
		// Two frames let the scene manager set up before the message arrives.
		rGame.Frames(2);
		CM_AppDataManager.Instance().SetCurrentWorldAndLevel(0, iLevel);
		CM_MessageHandler rSender = new CM_MessageHandler();
		rSender.SendMessage(GameObject.Find("SceneManager").GetComponent<CM_SceneManager>().MessageHandler, new CM_BaseMessage(MessageID.MSGID_SCENE_LEVEL_SELECTED, rSender));
		rGame.FramesUntilScene(sScene ?? CM_SceneData.m_WorldsData[0][iLevel].m_eLevelName.ToString());
		// The sender leaves the dispatcher so that it gets no messages from later scenes.
		rSender.RemoveFromDispatcher();
		return rGame;
	}

	/// Frames until bDone holds (at most iFrames).
	public void Until(Func<bool> bDone, int iFrames = 1500)
	{
		// The condition is tested before each frame; if it still fails after iFrames frames, the
		// assert fails the test.
		for (int i = 0; i < iFrames && !bDone(); i++) Frame();
		Assert.True(bDone());
	}

	/// Where a world point (or a named object) is on screen, GUI pixels.
	public static Vector3 At(Vector3 vWorld)
	{
		Vector3 v = Camera.main.WorldToScreenPoint(vWorld);
		// Screen y runs up from the bottom and GUI y runs down from the top, so y is flipped.
		return new Vector3(v.x, UnityEngine.Screen.height - v.y, 0f);
	}

	public static Vector3 At(string sName) { return At(GameObject.Find(sName).transform.position); }

	/// A finger pressed at the first GUI point, moved through the others (a move every 20 pixels at most), lifted.
	public void Drag(params Vector3[] vPoints) { Drag(0, vPoints); }

	public void Drag(int iFinger, params Vector3[] vPoints)
	{
		Press(vPoints[0].x, vPoints[0].y, iFinger);
		for (int p = 1; p < vPoints.Length; p++)
		{
			// One move per 20 pixels, rounded up. A 50-pixel segment makes 3 moves of about 16.7
			// pixels, and a zero-length segment still makes one.
			int iSteps = Math.Max(1, (int)Math.Ceiling((vPoints[p] - vPoints[p - 1]).magnitude / 20f));
			for (int i = 1; i <= iSteps; i++) { Vector3 v = vPoints[p - 1] + (vPoints[p] - vPoints[p - 1]) * ((float)i / iSteps); Move(v.x, v.y, iFinger); }
		}
		Release(iFinger);
		Frames(5);
	}

	/// Frames until the scene is built (at most 20 s of frames).
	public void FramesUntilScene(string sScene)
	{
		for (int i = 0; i < 1000 && Player.CurrentScene != sScene; i++) Frame();
		Assert.Equal(sScene, Player.CurrentScene);
	}
}
