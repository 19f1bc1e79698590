/*
 * Gives the gun object at the index GunList.SelectedGunId names.
 */
using UnityEngine;

public class GunHanddle : SingletonType<GunHanddle>
{
	public GameObject[] guns;

	public GameObject CurrentGun {
		get {
			return guns [GunList.SelectedGunId];
		}
	}
}
