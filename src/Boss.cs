/*
 * Carries out a boss's attacks and effects on behalf of the Player it is attached to. Each public
 * method spawns pooled effects, plays sounds, shakes the camera and damages or moves the opponent,
 * with damage scaled from enemy.attack. setPlayer must run first, because nearly every method
 * reads player, gameStatus or enemy. initiate fills the sprite array that bringToFront and
 * bringToBack switch between sorting layers. finishAction and showNextDialog release the game's
 * wait through gameStatus.stopWait.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Boss : MonoBehaviour
{

	private Player player;
	private SpriteRenderer[] sprites;
	private Enemy enemy;

	private GameStatus gameStatus;

	public Transform[] effectLocation;

	/// <summary>
	/// Counter used to build cinematic names. It starts at 0 and is raised to 3 by initiate for one
	/// opponent index, so the first showNextCinematic call shows "boss_5a_start_1" or
	/// "boss_5a_start_4".
	/// </summary>
	private int cinematicID;

	private List<Action> actionList = new List<Action>();

	private bool alive = true;

	/// <summary>
	/// enemy is read from gameStatus.currentEnemy only here, so a later change of currentEnemy is
	/// not seen until setPlayer runs again.
	/// </summary>
	public void setPlayer (Player player)
	{
		this.player = player;

		gameStatus = player.gameStatus;

		enemy = gameStatus.currentEnemy;

		actionList = player.gameStatus.getActionList ();
	}

	public void initiate (int currentOpponentIndex)
	{
		if (currentOpponentIndex == GameStatus.bossID [4] * 10 + 1) {
			cinematicID = 3;
		}

		//Save sprites to show that something important is happening
		sprites = new SpriteRenderer[GetComponent<Transform> ().childCount];
		for (int i = 0; i < sprites.Length; i++) {
			// One entry per child, each child's own renderer; with no children the array is empty
			// and the sorting-layer loops do nothing.
			sprites [i] = GetComponent<Transform> ().GetChild (i).GetComponent<SpriteRenderer> ();
		}
	}

	public void killPlayer ()
	{
		player.killPlayerAnimation ();
	}

	/// <summary>
	/// The collider is disabled before the player is hidden. goVisible reverses the order and shows
	/// the player before enabling the collider.
	/// </summary>
	public void goInvisible ()
	{
		player.transform.GetComponent<BoxCollider2D> ().enabled = false;
		player.goInvisible();
	}

	public void goVisible ()
	{
		player.goVisible ();
		player.transform.GetComponent<BoxCollider2D> ().enabled = true;
	}

	public void unKill ()
	{
		player.setGameOver (false);
	}

	public void explode ()
	{
		if (!alive) {//To avoid execution before getting destroyed
			return;
		}

		// If anything here throws UnityException, the remaining steps are skipped and alive stays
		// true, so a later call runs the whole block again.
		try {
			GameObject explosion = ObjectPooler.instantiate ("bombExplosionPrefab");
			explosion.transform.position = transform.position;
			explosion.SetActive (true);

			player.spriteShaddow.gameObject.SetActive (false);
			player.playSound ("bomb_explosion_0");

			float dist = Vector2.Distance (player.transform.position, player.getOpponent().transform.position);
			float height = player.GetComponent<RectTransform> ().rect.height * 2.0f;

			Debug.Log ("Explosion distance: " + dist + " Height: " + height);

			// The opponent is hit only within twice the player's rect height. For example, with a
			// height of 100 the limit is 200: at distance 150 the opponent takes enemy.attack, at
			// 250 nothing. The player dies either way.
			if (dist <= height) {
				player.getOpponent().applyDamage((int)enemy.attack, "orange", "bomb", 0);
			}

			killPlayer ();
			alive = false;
		} catch (UnityException) {
			Debug.Log ("ERROR EXPLOSION PREFAB NOT FOUND");
		}
	}

	/// <summary>
	/// The wait is released before the player's turn is ended.
	/// </summary>
	public void finishTurn ()
	{
		finishAction ();
		player.finishTurn ();
	}

	public void hitOpponent ()
	{
		player.setNextDamage ((int)enemy.attack);
		player.hitPlayer ();
	}

	public void moveBack ()
	{
		player.move ("back");
	}

	public void finishAction ()
	{
		Debug.Log ("Finish action");

		gameStatus.stopWait ();
	}

	public void applyDemonBreath ()
	{
		// Damage is truncated to an int after scaling. Attack 10 gives 25, and attack 7 gives 17
		// rather than 17.5.
		player.getOpponent().applyDamage ((int)(enemy.attack * 2.5f), "hit", "critical", 1);
	}

	/// <summary>
	/// Only the visual effect, the shake and the sound. The damage comes separately from
	/// applyDemonBreath.
	/// </summary>
	public void demonBreathOfFire ()
	{
		GameObject ball = ObjectPooler.instantiate ("demonBreathPrefab");
		if (ball != null) {
			Transform ballTransform = ball.transform;
			ballTransform.position = player.GetComponent<Transform> ().position;
			ballTransform.localScale = GetComponent<Transform> ().localScale;
			ball.SetActive (true);
		}
		gameStatus.shakeCameraVertical ();
		player.playSound ("smash");
	}

	public void die ()
	{
		GameObject explosion = ObjectPooler.instantiate ("transformExplosionPrefab");
		if (explosion != null) {
			Transform explosionTransform = explosion.transform;
			// The effect is placed at the first child of the player's first child, so that
			// hierarchy must exist.
			explosionTransform.position = player.GetComponent<Transform> ().GetChild (0).GetChild (0).position;
			explosionTransform.localScale = GetComponent<Transform> ().localScale;
			explosion.SetActive (true);
		}

		killPlayer ();

		// The boss object is deactivated after killPlayer has been triggered.
		GetComponent<Transform> ().gameObject.SetActive (false);
	}

	//This function is to make the boss sprites visible on top the screen layer and avoid being blackout
	public void bringToFront ()
	{
		// initiate must run before this, since sprites is assigned only there.
		for (int i = 0; i < sprites.Length; i++) {
			sprites [i].sortingLayerName = "GladiatorFront";
		}
	}

	public void bringToBack ()
	{
		for (int i = 0; i < sprites.Length; i++) {
			sprites [i].sortingLayerName = "Gladiator";
		}

	}

	public void boss5bCharge ()
	{
		// Camera shakes vertically twice, once in makeExplosion and again in interruptOpponent.
		makeExplosion ();

		Player opponent = player.getOpponent ();
		opponent.applyDamage ((int)(enemy.attack * 3.0f), "red", "critical", 0);
		interruptOpponent ();
	}

	public void makeExplosion ()
	{
		GameObject explosion = ObjectPooler.instantiate ("bashExplosionPrefab");
		if (explosion != null) {
			Transform explosionTransform = explosion.transform;
			explosionTransform.position = player.getOpponent().GetComponent<Transform> ().position;
			explosionTransform.localScale = GetComponent<Transform> ().localScale;
			explosion.SetActive (true);
		}

		gameStatus.shakeCameraVertical ();
		player.playSound ("smash");
	}

	public void makeBlueExplosion ()
	{
		GameObject explosion = ObjectPooler.instantiate ("blueBombExplosionPrefab");
		if (explosion != null) {
			Transform explosionTransform = explosion.transform;
			explosionTransform.position = player.getOpponent().GetComponent<Transform> ().position;
			explosionTransform.localScale = GetComponent<Transform> ().localScale;
			explosion.SetActive (true);
		}

		gameStatus.shakeCameraVertical ();
		player.playSound ("bomb_explosion_1");

		player.getOpponent().applyDamage ((int)(enemy.attack * 3.0f), "aqua", "critical", 0);
		interruptOpponent();
	}

	public void chargeAttack ()
	{
		makeExplosion ();
		player.getOpponent().applyDamage ((int)(enemy.attack * 3.0f), "aqua", "critical", 0);
		interruptOpponent ();
		// Adds a horizontal shake on top of the two vertical shakes from makeExplosion and
		// interruptOpponent.
		gameStatus.shakeCameraHorizontal ();
	}

	public void shout ()
	{
		player.getOpponent().applyDamage ((int)enemy.attack, "aqua", "hit", 0);
		interruptOpponent ();
		player.playSound ("shout_boss");
	}

	public void smashGround ()
	{
		GameObject explosion = ObjectPooler.instantiate ("bashGroundExplosionPrefab");
		if (explosion != null) {
			Transform explosionTransform = explosion.transform;
			explosionTransform.position = GetComponent<Transform> ().position;
			explosionTransform.localScale = GetComponent<Transform> ().localScale;
			explosion.SetActive (true);
		}

		gameStatus.shakeCameraVertical ();
		// Unlike the other attacks, the interrupt attempt comes before the damage here.
		interruptOpponent ();
		player.getOpponent().applyDamage ((int)(enemy.attack * 1.0f), "red", "critical", 0);
		player.playSound ("smash");
	}

	public void interruptOpponent ()
	{
		// The shake happens whether or not the opponent resists.
		gameStatus.shakeCameraVertical ();

		Player opponent = player.getOpponent ();
		if (!opponent.resistSpell ()) {//Try to hit and interrupt opponent
			opponent.interrupt ();
			opponent.toss0 ();
		}
	}

	public void makeDustFart ()
	{
		GameObject explosion = ObjectPooler.instantiate ("dustmissile");
		if (explosion != null) {
			Transform explosionTransform = explosion.transform;
			explosionTransform.position = GetComponent<Transform> ().position;
			explosionTransform.localScale = GetComponent<Transform> ().localScale;
			explosion.SetActive (true);
		}
		// Among the methods that use player, this one alone tolerates it being unset; the dust
		// effect still spawns.
		if (player != null) {
			player.playSound ("dust", 0.05f);
		}
	}

	public void makeBigDust ()
	{
		makeDustFart ();
		gameStatus.shakeCameraVertical ();
	}

	public void shakeHorizontal ()
	{
		gameStatus.shakeCameraHorizontal ();
	}

	public void pull ()
	{
		player.getOpponent().boss2Pull();
		player.playSound ("miss", 0.2f);
		player.playSound ("gruntsound");
		// Integer truncation after dividing by 1.5: attack 9 gives 6, and attack 10 gives 6 (from
		// 6.67).
		player.getOpponent().applyDamage ((int)(enemy.attack / 1.5f), "white", "hit", 0);

	}

	public void throwUp ()
	{
		// Moves the opponent but, unlike pull, throwDown and throwBack, deals no damage.
		player.getOpponent().boss2ThrowUp();
		player.playSound ("miss", 0.2f);

	}

	public void throwDown ()
	{
		player.getOpponent().boss2ThrowDown();
		player.playSound ("miss", 0.2f);
		player.getOpponent().applyDamage ((int)(enemy.attack / 1.5f), "white", "hit", 0);


	}

	public void throwBack ()
	{
		player.getOpponent().boss2ThrowBack();
		player.playSound ("miss", 0.2f);
		player.getOpponent().applyDamage ((int)(enemy.attack / 1.5f), "white", "hit", 0);


	}

	public void showNextDialog ()
	{
		// Same effect as finishAction, without the log line.
		gameStatus.stopWait ();
	}

	public void castDarkMissile ()
	{
		setNextCast ("greenfireball");

		player.cast (1.0f, "greenfireball", -1, true);
	}

	public void castFireball ()
	{
		string[] missiles = { "fireball", "poisonball", "energyball" };

		// Uniform pick among the three names. The same name is then passed to both setNextCast and
		// cast.
		string missileName = RandomValue.getRandomValueFromArray (missiles);

		setNextCast (missileName);//It is important to set the next cast in actionCasting

		player.cast (1.0f, missileName, -1, true);
	}

	public void castRandomMissile ()
	{
		string[] missiles = { "fireball", "poisonball", "frostball", "energyball", "greenfireball" };

		string missileName = RandomValue.getRandomValueFromArray (missiles);

		setNextCast (missileName);//It is important to set the next cast in actionCasting

		player.cast (1.0f, missileName, -1, true);
	}

	public void castSlash ()
	{

		setNextCast ("slash");

		player.cast (1.0f, "slash", -1, true);
	}

	public void castBomb ()
	{
		// Visual effect and sound only. Unlike the other cast methods, no next cast is set.
		createRifleExplosion ();
	}

	public void showNextCinematic ()
	{
		Debug.Log ("Show next cinematic: " + cinematicID);

		// Incremented before use, so the shown number is one above the stored value before the
		// call.
		cinematicID++;

		// Ends the player's turn first if it is active, then shows the cinematic, then advances
		// the opponent controller.
		if (gameStatus.getPlayer ().isTurn ()) {
			gameStatus.getPlayer ().finishTurn ();
		}

		gameStatus.showCinematic ("boss_5a_start_" + cinematicID);//It means the cinematic for start (Before being defeated)

		gameStatus.getOpponentController ().goToNext ();
	}

	public void boss3charge ()
	{

	}

	public void boss3cast ()
	{

	}

	public void boss2SelfCast ()
	{
		setNextCast ("heal");
		player.cast (1.0f, "heal", -1, true);
	}

	public void bossTransform ()
	{
		GameObject explosion = ObjectPooler.instantiate ("transformExplosionPrefab");
		if (explosion != null) {
			Transform explosionTransform = explosion.transform;
			explosionTransform.position = player.GetComponent<Transform> ().GetChild (0).GetChild (0).position;
			explosionTransform.localScale = GetComponent<Transform> ().localScale;
			explosion.SetActive (true);
		}

		// The explosion is spawned before player.bossTransform runs, at the position the nested
		// child has at that moment.
		player.bossTransform ();

		gameStatus.shakeCameraVertical ();
		player.playSound ("bomb_explosion_1");
	}

	public void finalBossTransform ()
	{
		GameObject explosion = ObjectPooler.instantiate ("transformExplosionPrefab");
		if (explosion != null) {
			Transform explosionTransform = explosion.transform;
			explosionTransform.position = player.GetComponent<Transform> ().GetChild (0).GetChild (0).position;
			explosionTransform.localScale = GetComponent<Transform> ().localScale;
			explosion.SetActive (true);
		}

		player.finalBossTransform ();

		gameStatus.shakeCameraVertical ();
		player.playSound ("bomb_explosion_1");
	}

	public void makeTransformExplosion ()
	{
		GameObject explosion = ObjectPooler.instantiate ("transformExplosionPrefab");
		if (explosion != null) {
			Transform explosionTransform = explosion.transform;
			explosionTransform.position = player.GetComponent<Transform> ().GetChild (0).GetChild (0).position;
			explosionTransform.localScale = GetComponent<Transform> ().localScale;
			explosion.SetActive (true);
		}

		gameStatus.shakeCameraVertical ();
		player.playSound ("bomb_explosion_1");
	}

	private void setNextCast (string spellName)
	{
		// Pairs the named action from gameStatus with this boss's enemy and hands it to the player
		// ahead of player.cast.
		Action action = new Action (gameStatus.getAction(spellName), enemy);
		player.setNextCast (action);
	}

	public void createRifleExplosion ()
	{
		GameObject explosion = ObjectPooler.instantiate ("transformExplosionPrefab");
		if (explosion != null) {
			Transform explosionTransform = explosion.transform;
			// effectLocation needs at least one entry here, and createRifleSmoke needs a second.
			explosionTransform.position = effectLocation [0].position;
			explosionTransform.localScale = effectLocation [0].localScale;
			explosion.SetActive (true);
		}

		player.playSound ("cast_missile_0");
	}

	public void createRifleSmoke ()
	{
		GameObject explosion = ObjectPooler.instantiate ("machineGunExplosionPrefab");
		if (explosion != null) {
			Transform explosionTransform = explosion.transform;
			explosionTransform.position = effectLocation [1].position;
			explosionTransform.localScale = effectLocation [1].localScale;
			explosion.SetActive (true);
		}
	}
}
