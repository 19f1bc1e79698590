using UnityEngine;
using UnityEngine.SceneManagement;

public static class LevelLoader
{
	public static void Load (int buildIndex)
	{
		// A level ends paused, so the loaded one sets time going again.
		Time.timeScale = 1;
		SceneManager.LoadScene (buildIndex);
	}
}
