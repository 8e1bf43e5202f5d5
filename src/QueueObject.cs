using UnityEngine;
/// <summary>
/// A one-shot timer. It calls method once the accumulated time reaches timeToLive.
/// </summary>
public class QueueObject {
	//delegate to an action that is saved in this queue
	//an action may be executed during this queue's object lifetime

	//Use this to show some messages or something that is not a method of transform
	//No parameters allowed
	public delegate void actionInQueue();

	private actionInQueue method;
	private float timeToLive;
	private float currentLifeTime;

	public QueueObject(float timeToLive, actionInQueue method) {
		this.timeToLive = timeToLive;
		this.method = method;
	}

	//return false if die
	public bool update(float deltaTime) {
		// update returns false on the frame the method fires, so the owner can drop the object. A
		// timeToLive of 0 fires on the first update.
		currentLifeTime += deltaTime;
		if (currentLifeTime >= timeToLive) {
			this.method ();
			return false;
		}
		return true;
	}
}
