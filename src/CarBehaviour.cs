/*
 * Each frame, a car with a way moves ahead at desiredSpeed, converted from km/h to m/s, stopping
 * holdDistance short of the next car in its way's list. Past the way's length it leaves the way
 * and becomes idle.
 */
using UnityEngine;

public class CarBehaviour : MonoBehaviour
{
	public float maxSpeed = 150;
	public float desiredSpeed;
	public float holdDistance;
	public float distanceFromStart;

	CarWay mWay;

	public CarWay way {
		get {
			return mWay;
		}
		set {
			mWay = value;
			distanceFromStart = 0;
		}
	}

	public bool idle {
		get {
			return way == null;
		}
	}

	void Update ()
	{
		if (idle)
			return;

		// Speeds are km/h; the car comes no nearer than holdDistance to the car ahead.
		distanceFromStart += desiredSpeed / 3.6f * Time.deltaTime;
		int i = way.cars.IndexOf (this);
		// At 36 km/h over a 0.1 s frame the car moves 10 m/s × 0.1 = 1 unit, unless that would
		// bring it too close to the car ahead.
		if (i + 1 < way.cars.Count)
			distanceFromStart = Mathf.Min (distanceFromStart, way.cars [i + 1].distanceFromStart - holdDistance);

		if (distanceFromStart > way.length) {
			CarWay w = way;
			// The way is cleared before ReInit, so that ReInit's filter on way == this leaves this
			// car out.
			way = null;
			w.ReInit ();
		}
	}
}
