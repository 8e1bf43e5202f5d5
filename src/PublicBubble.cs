/*
 * Makes the crowd speak. Awake registers with the GameStatus object found by name and creates five
 * hidden TextBubble children from a Resources prefab. update is driven from outside with
 * deltaTime. Every bubbleTime seconds it rolls bubbleChance percent to show a random bubble. Each
 * shown bubble is hidden bubbleLifeTime seconds later by a QueueObject added to GameStatus's
 * static queue list. hide stops only the random bubbles, not the screams.
 */
using UnityEngine;

public class PublicBubble : MonoBehaviour {

	//AWAY FROM THE CENTER
	public int distance;
	private TextBubble[] textBubble;
	private const int childCount = 5;
	private int bubbleChance = 30;
	private float bubbleTime = 2.5F;
	private float bubbleLifeTime = 2.75F;
	private float timeSinceLastBubble;
	private bool isHidden = false;
	private GameStatus gameStatus;
	private int id;

	/// <summary>
	/// Spreads behavior by id and replaces the 30%/2.5 s defaults. For example, id 2 gives a 35%
	/// chance every 3.4 s.
	/// </summary>
	public void setID(int id) {
		this.id = id;
		this.bubbleChance = 25 + id * 5;
		this.bubbleTime = 3.0f + 0.2f * id;
	}

	void Awake() {
		// Distance 2 moves the panel to its parent's local origin.
		if(distance == 2) {
			base.GetComponent<Transform> ().localPosition = new Vector3 (0,0,0);
		}
		base.GetComponent<Transform> ().GetComponent<Canvas> ().sortingLayerName = "BehindGladiator";
		this.gameStatus = GameObject.Find("GameStatus").GetComponent<Transform>().GetComponent<GameStatus>();
		this.gameStatus.addPublicBubble (this);
		GameObject textBubblePrefab = Resources.Load<GameObject>("Prefabs/textBubblePrefab");
		this.textBubble = new TextBubble[childCount];
		for(int i = 0; i < childCount; i++) {
			GameObject bubbleObject = Instantiate(textBubblePrefab);
			bubbleObject.SetActive (false);
			Transform bubbleTransform = bubbleObject.GetComponent<Transform>();
			bubbleTransform.SetParent (this.transform);
			bubbleTransform.localScale = this.transform.localScale;
			bubbleTransform.localPosition = new Vector2 (150, 0.05f);
			TextBubble bubble = bubbleTransform.GetComponent<TextBubble> ();
			bubble.isBattle = true;
			bubble.setDistance (this.distance);
			this.textBubble [i] = bubble;
			this.textBubble [i].initiate (gameStatus);
		}
	}

	public void hide() {
		this.isHidden = true;
	}

	private void showRandomBubble() {
		// The integer Range excludes the upper bound, giving indices 0 to 4. If the chosen bubble
		// is already showing, nothing appears this round and there is no retry.
		int random = Random.Range (0, childCount);
		if (!this.textBubble [random].isActive ()) {
			this.textBubble [random].show ();
			GameStatus.objectsInQueueList.Add (new QueueObject (bubbleLifeTime, new QueueObject.actionInQueue (textBubble [random].hide)));
		}
	}

	public void update(float deltaTime) {
		if(this.isHidden) {
			return;
		}
		timeSinceLastBubble += deltaTime;
		if (timeSinceLastBubble >= this.bubbleTime) {
			// Range(0,100) yields 0 to 99, so a chance of 35 passes on 35 of 100 values.
			if (Random.Range (0, 100) < bubbleChance) {
				showRandomBubble ();
			}
			// The timer resets after every roll, shown or not, so rolls stay evenly spaced.
			timeSinceLastBubble = 0;
		}
			
	}

	/// <summary>
	/// Shows every inactive bubble at once and ignores isHidden. Each one gets its own queued hide.
	/// </summary>
	public void showCrowdScream() {
		for (int i = 0; i < childCount; i ++) {
			if(!textBubble[i].isActive()) {
				this.textBubble [i].showScream();
				GameStatus.objectsInQueueList.Add (new QueueObject (bubbleLifeTime, new QueueObject.actionInQueue (textBubble [i].hide)));
			}
		}
	}

	public void showGameOverScream() {
		for (int i = 0; i < childCount; i ++) {
			if(!textBubble[i].isActive()) {
				textBubble [i].showScream();
				GameStatus.objectsInQueueList.Add (new QueueObject (bubbleLifeTime, new QueueObject.actionInQueue (textBubble [i].hide)));
			}
		}
	}
}
