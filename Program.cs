// The start: builds the level's scene in code, as the engine would load it, and runs its frames.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public static class Program
{
	/// <summary>
	/// Length of the level in seconds; Main's first argument overrides it and Build copies it into
	/// the new level's levelTime, so it must be set before a load.
	/// </summary>
	public static float levelSeconds = 30;

	public static void Main (string[] args)
	{
		if (args.Length > 0)
			levelSeconds = float.Parse (args [0]);
		// This has to come before the load, because LoadScene calls this delegate to fill the
		// scene.
		SceneManager.build = Build;
		LevelLoader.Load (1);

		GamePlayUI ui = GamePlayUI.Instance;
		string shown = "";
		// Frames of 0.1 s run until the level time is zero or less, and a line prints only when
		// the time text has changed.
		while (LevelManager.Instance.levelTime > 0) {
			Engine.Frame (0.1f);
			if (ui.timeText.text != shown)
				Console.WriteLine ((shown = ui.timeText.text) + ui.scoreText.text + ui.moneyText.text);
		}

		Console.WriteLine (ui.resultDestroyed.text + " " + ui.resultScore.text + " " + ui.resultMoney.text);
	}

	// Scene 1 is the level; the menu, scene 0, is not in this project and loads empty.
	public static void Build (int buildIndex)
	{
		if (buildIndex != 1)
			return;

		// Everything is made before any frame runs, so the UI fields are filled in before any
		// behaviour's Awake or Start.
		GamePlayUI ui = Make<GamePlayUI> ();
		ui.GetComponent<RectTransform> ().sizeDelta = new Vector2 (800, 600);
		ui.timeText = Make<Text> (ui);
		ui.scoreText = Make<Text> (ui);
		ui.moneyText = Make<Text> (ui);
		ui.comboText = Animated (Make<Text> (ui));
		ui.killedScores = (RectTransform)Make (ui).transform;
		ui.newScore = Animated (Make<Text> (ui.killedScores));
		ui.newMoney = Animated (Make<Text> (ui.killedScores));
		ui.resultPanel = Animated (Make<UiPanel> (ui));
		// The panel starts inactive, and the frame loop finds only active objects, so it gets no
		// calls until something shows it.
		ui.resultPanel.gameObject.SetActive (false);
		ui.resultDestroyed = Make<Text> (ui.resultPanel);
		ui.resultScore = Make<Text> (ui.resultPanel);
		ui.resultMoney = Make<Text> (ui.resultPanel);
		ui.buttonsPanel = Make (ui);
		ui.touchToggle = Make<Toggle> (ui);
		ui.buttonsToggle = Make<Toggle> (ui);
		Make<PanelManager> ();

		LevelManager level = Make<LevelManager> ();
		level.levelTime = levelSeconds;
		level.ways = new List<CarWay> { Make<CarWay> (), Make<CarWay> () };

		CarList carList = Make<CarList> ();
		// The prefabs live under the list and are made inactive so they never update; clones made
		// from them are active.
		carList.prefabs = new [] { Make<CarBehaviour> (carList), Make<CarBehaviour> (carList) };
		foreach (CarBehaviour prefab in carList.prefabs)
			prefab.gameObject.SetActive (false);
		// This car has no way, so it stays idle.
		Make<CarBehaviour> ();

		Make<GunHanddle> ().guns = new [] { Make (), Make () };
	}

	static T Make<T> (Component parent = null) where T : Component, new ()
	{
		return Make (parent).AddComponent<T> ();
	}

	static GameObject Make (Component parent = null)
	{
		GameObject o = new GameObject ("GameObject");
		if (parent != null)
			o.transform.parent = parent.transform;
		return o;
	}

	static T Animated<T> (T c) where T : Component
	{
		c.gameObject.AddComponent<UiPanelAnimator> ();
		return c;
	}
}
