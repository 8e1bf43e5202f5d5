/*
 * Forwards attack, shout, block and sleep commands to the Player component on playerObj. Each
 * command reaches the Player only when it is that player's turn; otherwise it logs and does
 * nothing. Start re-reads the transform and Player from playerObj, so the inspector-assigned
 * object is the one used.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

	public GameObject playerObj;
	private Transform playerTransform;
	private Player player;
	public GameObject gameMenu;
	public AudioSource audioSource;

	private int facingDirection;

	/// <summary>
	/// This sets facingDirection to -1, while Start sets it to 1, so the later call decides the
	/// value.
	/// </summary>
	public PlayerController(GameObject gameObject) {
		this.playerObj = gameObject;
		this.playerTransform = playerObj.GetComponent<Transform> ();
		this.player =  playerObj.GetComponent<Player> ();
		facingDirection = -1;
	}

	void Start () {
		playerTransform = playerObj.GetComponent<Transform> ();
		player = playerObj.GetComponent<Player> ();
		facingDirection = 1;
	}

	public void attack() {
		if (!player.isTurn()) {
			Debug.Log ("Error: Not your turn yet");
			return;
		}
		player.attack ();
	}

	public void shout() {
		if (!player.isTurn()) {
			Debug.Log ("Error: Not your turn yet");
			return;
		}
		player.shout ();
	}

	public void block() {
		if (!player.isTurn()) {
			Debug.Log ("Error: Not your turn yet");
			return;
		}
		player.block ();
	}

	public void sleep() {
		if (!player.isTurn()) {
			Debug.Log ("Error: Not your turn yet");
			return;
		}
		player.sleep ();
	}
}
