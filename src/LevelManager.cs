/*
 * Runs a level's timer, tallies and traffic. Every frame it puts a car on each CarWay that is
 * empty, or whose nearest car has moved far enough from the start, and while playing it counts the
 * level time down. When time runs out it adds money, score, destroyed count and play time to the
 * persistent stores, pauses through GamePlayUI and shows the result panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public enum LevelState { Load, Ready, Playing, Ended }

public class LevelManager : SingletonType<LevelManager>
{
	LevelState mLevelState;

	public LevelState levelState {
		get {
			return mLevelState;
		}

		private set {
			// Every state change deactivates the current gun, including the switch to Playing in
			// Start.
			GunHanddle.Instance.CurrentGun.SetActive (false);

			mLevelState = value;
		}
	}

	public bool isPlaying {
		get {
			return levelState == LevelState.Playing;
		}
	}

	public int levelCarsDestroyed {
		get;
		set;
	}

	public int levelScore {
		get;
		set;
	}

	public int levelMoney {
		get;
		set;
	}

	[Header ("Level Params")]
	public float levelTime;
	public List<CarWay> ways;
	public List<CarBehaviour> cars;
	public Cubemap levelCube;

	[Header ("Cars Params")]
	public float avgSpeed = 90;
	public float avgDistance = 50;
	float distanceBetween = 40f;

	void Start ()
	{
		// Collects every CarBehaviour already in the scene and clears its way before play begins.
		cars = new List<CarBehaviour> (FindObjectsOfType<CarBehaviour> ());

		for (int i = 0; i < cars.Count; i++) {
			cars [i].way = null;
		}

		levelState = LevelState.Playing;
	}

	public List<CarBehaviour> idleCars {
		get {
			List<CarBehaviour> retval = new List<CarBehaviour> ();

			for (int i = 0; i < cars.Count; i++) {
				if (cars [i].idle)
					retval.Add (cars [i]);
			}

			return retval;
		}
	}

	public CarBehaviour GetRandomIdleCar ()
	{
		// At least one idle car must exist; Update checks Count before calling this.
		return idleCars [Random.Range (0, idleCars.Count)];
	}



	void Update ()
	{
		for (int i = 0; i < ways.Count; i++) {
			// The gap is re-rolled after each spawn, so spacing varies from car to car.
			if (!ways [i].hasCar || ways [i].nearestToStart.distanceFromStart > distanceBetween) {
				CarBehaviour c;

				if (idleCars.Count > 0) {
					c = GetRandomIdleCar ();
				} else {
					// With no idle car available, a random prefab is instantiated and keeps the
					// prefab's name. It is parented under CarList and added to cars for later
					// reuse.
					c = CarList.Instance.GetRandomPrefab ();
					string n = c.name;
					c = Instantiate (c, c.transform.position, c.transform.rotation);
					c.name = n;
					c.transform.parent = CarList.Instance.transform;
					cars.Add (c);
				}

				c.way = ways [i];

				c.holdDistance = distanceBetween;
				// Speed is avgSpeed plus or minus 30, clamped to [30, maxSpeed]. With avgSpeed 90
				// and maxSpeed 100, a roll of 115 becomes 100.
				c.desiredSpeed = Random.Range (avgSpeed - 30, avgSpeed + 30);
				c.desiredSpeed = Mathf.Clamp (c.desiredSpeed, 30, c.maxSpeed);
				ways [i].ReInit ();

				// The next gap is avgDistance plus or minus 30, clamped to [20, 200]; the default
				// of 50 gives 20 to 80.
				distanceBetween = Random.Range (avgDistance - 30, avgDistance + 30);
				distanceBetween = Mathf.Clamp (distanceBetween, 20, 200);
			}
		}


		if (isPlaying) {
			UpdateLevel ();
		}
	}


	void UpdateLevel ()
	{
		// Crossing zero snaps the time to 0 and ends the level once, since later frames fail the
		// check against 0.
		if (levelTime > 0) {
			levelTime -= Time.deltaTime;

			if (levelTime <= 0) {
				levelTime = 0;

				levelState = LevelState.Ended;
				Money.Add (levelMoney);
				MyData.Score += levelScore;
				MyData.Destroyed += levelCarsDestroyed;
				MyData.TimePlayed (Time.timeSinceLevelLoad);

				GamePlayUI.Instance.SetPause (true);
				GamePlayUI.Instance.ShowResult ();
			}
		}
	}

	public void ReloadLevel ()
	{
		LevelLoader.Load (SceneManager.GetActiveScene ().buildIndex);
	}

	public void ExitToMenu ()
	{
		LevelLoader.Load (0);
	}
}
