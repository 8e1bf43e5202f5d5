/*
 * Picks a uniformly random element. Integer Random.Range excludes its maximum, keeping indexes in
 * bounds.
 */
using UnityEngine;

public class RandomValue 
{

		public static int getRandomValueFromArray(int[] array)
		{
				return array[Random.Range(0,array.Length)];
		}

		public static string getRandomValueFromArray(string[] array)
		{
				return array[Random.Range(0,array.Length)];
		}
}
