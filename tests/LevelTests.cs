/*
 * Drives the level on the stub engine. Level sets the length, loads scene 1 through Program.Build
 * and runs one frame so that Awake and Start have run; Frames then steps 0.1 s frames. The tests
 * check the HUD countdown, the totals saved at level end, gun choice, reuse of idle cars, kill
 * popups, combo bounds, saved controls, pause, reload and exit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class: the engine's state is static.
public class LevelTests
{
	/// <summary>
	/// This is looked up on each use, so after a reload it names the new scene's manager.
	/// </summary>
	static LevelManager level => LevelManager.Instance;

	static GamePlayUI Level (float seconds = 30)
	{
		Program.levelSeconds = seconds;
		SceneManager.build = Program.Build;
		LevelLoader.Load (1);
		Frames (1);
		return GamePlayUI.Instance;
	}

	static void Frames (int n, System.Func<bool> until = null)
	{
		// until is checked before each frame, so the loop stops at the first frame after which it
		// holds, with n as the cap.
		for (int i = 0; i < n && (until == null || !until ()); i++)
			Engine.Frame (0.1f);
	}

	[Fact]
	public void HudCountsDown ()
	{
		GamePlayUI ui = Level (3);
		Assert.Equal (" Time : 3", ui.timeText.text);
		// Level's one frame leaves about 2.9 s, which shows as 3; five more leave about 2.4, which
		// shows as 2.
		Frames (5);
		Assert.Equal (" Time : 2", ui.timeText.text);
	}

	[Fact]
	public void LevelEndSavesTotalsOnceAndShowsResult ()
	{
		PlayerPrefs.DeleteAll ();
		GamePlayUI ui = Level (1);
		level.levelScore = 1234567;
		level.levelMoney = 2500;
		level.levelCarsDestroyed = 3;
		GameObject gun = GunHanddle.Instance.CurrentGun;
		gun.SetActive (true);
		// Twenty frames make 2 s, well past the 1 s level, and the test expects the results shown
		// exactly once with digit groups.
		Frames (20);
		Assert.Equal (new [] { "3", "1,234,567", "2,500 $" }, new [] { ui.resultDestroyed.text, ui.resultScore.text, ui.resultMoney.text });
		Assert.Equal (new [] { 1234567, 3, 2500, 0 }, new [] { MyData.Score, MyData.Destroyed, PlayerPrefs.GetInt ("Money"), (int)Time.timeScale });
		// The two values are compared after rounding to one decimal place.
		Assert.Equal (1, PlayerPrefs.GetFloat ("TimePlayed"), 1);
		Assert.True (ui.resultPanel.gameObject.activeSelf);
		Assert.False (gun.activeSelf);
	}

	[Fact]
	public void SavedGunIsTheLevelsGun ()
	{
		PlayerPrefs.DeleteAll ();
		Level ();
		Assert.False (GunHanddle.Instance.guns [0].activeSelf);
		GunList.SelectedGunId = 1;
		Level ();
		// This is the gun pattern the test expects after the choice is saved and a new level
		// loads.
		Assert.Equal (new [] { true, false }, System.Array.ConvertAll (GunHanddle.Instance.guns, g => g.activeSelf));
	}

	[Fact]
	public void LanesTakeIdleCarsBeforeNewOnes ()
	{
		// The level runs 1000 s so it does not end first. At 30 km/h, the lowest speed allowed, a
		// 500-unit lane takes 60 s, or 600 frames, which is within the cap.
		Level (1000);
		CarBehaviour car = level.cars [0];
		Assert.Same (car, level.ways [0].nearestToStart);
		Assert.Same (level.cars [1], level.ways [1].nearestToStart);
		Assert.InRange (level.cars [1].desiredSpeed, 30, 150);
		Frames (1000, () => car.idle);
		Assert.True (car.idle);
		int count = level.cars.Count;
		Frames (1000, () => !car.idle);
		Assert.False (car.idle);
		// The count does not change, so the car that took the lane again was the idle one, not a
		// new one.
		Assert.Equal (count, level.cars.Count);
	}

	[Fact]
	public void KillPopupFollowsTheSpot ()
	{
		GamePlayUI ui = Level ();
		ui.ShowNewScore (new Vector3 (25, 0, 0), 120, 0);
		// A zero amount leaves its text empty.
		Assert.Equal (new [] { "+ 120", "" }, new [] { ui.newScore.text, ui.newMoney.text });
		// The camera maps x 25 to viewport 0.75, and the expected 200 is (0.75 − 0.5) × 800, the
		// root's width.
		Assert.Equal (200, ui.killedScores.anchoredPosition.x);
		ui.ShowNewScore (new Vector3 (), 0, 5);
		Frames (1);
		Assert.Equal ("+ 5 $", ui.newMoney.text);
		Assert.Equal (0, ui.killedScores.anchoredPosition.x);
	}

	[Fact]
	public void ComboStaysOneToFive ()
	{
		GamePlayUI ui = Level ();
		ui.Combo = 0;
		Assert.False (ui.comboText.gameObject.activeSelf);
		ui.Combo = 3;
		Assert.Equal ("COMBO 3 X", ui.comboText.text);
		Assert.True (ui.comboText.GetComponent<UiPanelAnimator> ().isPlaying);
		ui.Combo = 9;
		// A combo above 5 is held at 5.
		Assert.Equal (5, ui.Combo);
	}

	[Fact]
	public void ControlsAreSavedForTheNextLevel ()
	{
		PlayerPrefs.DeleteAll ();
		GamePlayUI ui = Level ();
		ui.touchToggle.isOn = true;
		Assert.False (ui.buttonsToggle.isOn);
		Assert.False (ui.buttonsPanel.activeSelf);
		// Touch set in one level is what the next level reads.
		Assert.Equal (ControllType.Touch, Level ().controllType);
	}

	[Fact]
	public void PauseHoldsTheLevelTime ()
	{
		GamePlayUI ui = Level ();
		ui.SetPause (true);
		float time = level.levelTime;
		// While paused, three frames leave the level time unchanged.
		Frames (3);
		Assert.Equal (time, level.levelTime);
		ui.SetPause (false);
		Frames (1);
		Assert.True (level.levelTime < time);
	}

	[Fact]
	public void ReloadRunsANewLevelAndExitLoadsTheMenu ()
	{
		Level (0.5f);
		// Ten frames make 1 s, so the 0.5 s level has ended before the reload.
		Frames (10);
		level.ReloadLevel ();
		Frames (1);
		// The reload gives a new 0.5 s level, and one frame brings it to 0.4.
		Assert.Equal (0.4f, level.levelTime, 3);
		level.ExitToMenu ();
		Frames (1);
		Assert.Equal (0, SceneManager.GetActiveScene ().buildIndex);
		// The test expects the menu, scene 0, with the time scale back at 1.
		Assert.Equal (1, Time.timeScale);
	}
}
