using UnityEngine;

/// <summary>
/// The arena background. Like Scroller it slides along direction and jumps back once per tile, but
/// GameStatus.Update ticks it through update(deltaTime), so it stops while the game is paused.
/// </summary>
public class scroll : MonoBehaviour
{
	public float scrollSpeed;
	public float tileSize = 1;
	public Vector3 direction = Vector3.right;

	Vector3 startPosition;
	float elapsed;

	void Awake ()
	{
		startPosition = transform.position;
	}

	public void update (float deltaTime)
	{
		elapsed += deltaTime;
		// Mathf.Repeat wraps the offset into [0, tileSize). tileSize must be above zero.
		float newPosition = Mathf.Repeat(elapsed * scrollSpeed, tileSize);
		transform.position = startPosition + direction * newPosition;
	}
}
