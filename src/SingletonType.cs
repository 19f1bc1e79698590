/*
 * Instance searches the active objects on every call and takes the first T; if none is found, it
 * throws.
 */
using UnityEngine;

public class SingletonType<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance {
		get {
			return FindObjectsOfType<T> () [0];
		}
	}
}
