/*
 * Adds amount to the saved Money total, which starts from 0.
 */
using UnityEngine;

public static class Money
{
	public static void Add (int amount)
	{
		PlayerPrefs.SetInt ("Money", PlayerPrefs.GetInt ("Money") + amount);
	}
}
