/*
 * Picks one prefab at random, each with equal chance.
 */
using UnityEngine;

public class CarList : SingletonType<CarList>
{
	public CarBehaviour[] prefabs;

	public CarBehaviour GetRandomPrefab ()
	{
		return prefabs [Random.Range (0, prefabs.Length)];
	}
}
