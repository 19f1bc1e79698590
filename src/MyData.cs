/*
 * Keeps player values in PlayerPrefs: the control type as its int, score and destroyed count
 * replaced on each set, and time played summed, each call adding its seconds to the saved total.
 */
using UnityEngine;

public static class MyData
{
	public static ControllType controllType {
		get {
			return (ControllType)PlayerPrefs.GetInt ("ControllType");
		}
		set {
			PlayerPrefs.SetInt ("ControllType", (int)value);
		}
	}

	public static int Score {
		get {
			return PlayerPrefs.GetInt ("Score");
		}
		set {
			PlayerPrefs.SetInt ("Score", value);
		}
	}

	public static int Destroyed {
		get {
			return PlayerPrefs.GetInt ("Destroyed");
		}
		set {
			PlayerPrefs.SetInt ("Destroyed", value);
		}
	}

	public static void TimePlayed (float seconds)
	{
		PlayerPrefs.SetFloat ("TimePlayed", PlayerPrefs.GetFloat ("TimePlayed") + seconds);
	}
}
