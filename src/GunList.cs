/*
 * Stores the selected gun index in PlayerPrefs and returns 0 when none is saved.
 */
using UnityEngine;

public class GunList : MonoBehaviour
{
	public static int SelectedGunId {
		get {
			return PlayerPrefs.GetInt ("SelectedGun", 0);
		}
		set {
			PlayerPrefs.SetInt ("SelectedGun", value);
		}
	}
}
