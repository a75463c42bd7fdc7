// What the engine does when it opens a scene: creates, in code, the objects and components the game's scripts look up.
using System;
using UnityEngine;

public partial class HostScenes
{
	readonly string m_sLevelsDir;

	public HostScenes(string sLevelsDir) { m_sLevelsDir = sLevelsDir; }

	public bool Build(string sScene)
	{
		switch (sScene)
		{
		case "scene_zero":
			GameObject rManager = new GameObject(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_SCENEMANAGER]);
			rManager.AddComponent<CM_SceneManager>().m_eStartScene = CM_SceneManager.Scenes.SCENE_SPLASHSCREEN;
			rManager.AddComponent<CM_LoadingScreen>();
			rManager.AddComponent<CM_FPSDraw>();	// the FPS overlay of development builds (disables itself otherwise)
			return true;
		case "scene_splashscreens":
			new GameObject("SplashScreens").AddComponent<CM_SplashScreensHandler>();
			return true;
		case "scene_intro":
			new GameObject("Intro").AddComponent<CM_CutHandler>();
			return true;
		case "scene_mainmenu":
			new GameObject(CM_Utils.m_sdictLabels[CM_Utils.StringLabel.LABEL_OBJECT_MAINMENUGUI]).AddComponent<CM_MainMenuHandler>();
			return true;
		}
		return BuildLevel(sScene);
	}
}
