/*
 * Holds one lane's length and its cars. ReInit rebuilds the list from the level's cars whose way
 * is this lane, sorted nearest to the start first.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarWay : MonoBehaviour
{
	public float length = 500;
	// Nearest to the start first.
	public List<CarBehaviour> cars = new List<CarBehaviour> ();

	public bool hasCar {
		get {
			return cars.Count > 0;
		}
	}

	public CarBehaviour nearestToStart {
		get {
			// With no cars this throws, so hasCar comes first.
			return cars [0];
		}
	}

	public void ReInit ()
	{
		cars = LevelManager.Instance.cars.FindAll (c => c.way == this);
		cars.Sort ((a, b) => a.distanceFromStart.CompareTo (b.distanceFromStart));
	}
}
