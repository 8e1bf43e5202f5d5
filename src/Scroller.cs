/*
 * Moves the object upward from its start, wrapping every tileSizeZ units. Example: speed 0.5, tile
 * 1 and time 3 give an offset of 0.5.
 */
using UnityEngine;

public class Scroller : MonoBehaviour 
{

	public float scrollSpeed;
	public float tileSizeZ = 1;
	
	Vector3 startPosition;
	
	void Start () 
	{
		startPosition = transform.position;
	}
	
	void Update () 
	{
		float newPosition = Mathf.Repeat(Time.time * scrollSpeed, tileSizeZ);
		transform.position = startPosition + Vector3.up * newPosition;
	}
}
