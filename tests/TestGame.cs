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

	public TestGame(string sPrefsPath = null, bool bDevelopment = false) : base(FreshProcess(sPrefsPath ?? NewPrefsPath()), bDevelopment)
	{
		PrefsPath = Player.PrefsPath;
	}

	/// A new start of the program: the game's singletons (a static field of the class's own type) are gone.
	static string FreshProcess(string sPrefsPath)
	{
		foreach (Type rType in typeof(CM_Utils).Assembly.GetTypes())
			foreach (FieldInfo rField in rType.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
				if (rField.FieldType == rType && !rField.IsInitOnly && !rField.IsLiteral) rField.SetValue(null, null);
		return sPrefsPath;
	}

	public static string NewPrefsPath() { return Path.Combine(Path.GetTempPath(), "prefs_" + Guid.NewGuid().ToString("N") + ".txt"); }

	public void Command(string sCommands) { foreach (string sLine in sCommands.Split('\n')) Run(sLine, TextWriter.Null); }

	public string Screen() { StringWriter rOut = new StringWriter(); PrintScreen(rOut); return rOut.ToString(); }

	public bool Draws(string sTexture) { return GuiRecorder.Draws.Any(d => d.Texture == sTexture); }

	/// From the main menu into level iLevel (0-based) of world 0, as a tap on its level-selection button does.
	public static TestGame InLevel(int iLevel, string sPrefsPath = null, bool bDevelopment = false)
	{
		TestGame rGame = new TestGame(sPrefsPath, bDevelopment);
		rGame.FramesUntilScene("scene_mainmenu");
		rGame.Frames(2);
		CM_AppDataManager.Instance().SetCurrentWorldAndLevel(0, iLevel);
		CM_MessageHandler rSender = new CM_MessageHandler();
		rSender.SendMessage(GameObject.Find("SceneManager").GetComponent<CM_SceneManager>().MessageHandler, new CM_BaseMessage(MessageID.MSGID_SCENE_LEVEL_SELECTED, rSender));
		rGame.FramesUntilScene(CM_SceneData.m_WorldsData[0][iLevel].m_eLevelName.ToString());
		rSender.RemoveFromDispatcher();
		return rGame;
	}

	/// Frames until the scene is built (at most 20 s of frames).
	public void FramesUntilScene(string sScene)
	{
		for (int i = 0; i < 1000 && Player.CurrentScene != sScene; i++) Frame();
		Assert.Equal(sScene, Player.CurrentScene);
	}
}
