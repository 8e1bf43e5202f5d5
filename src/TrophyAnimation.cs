/*
 * Shows newly unlocked trophies one at a time. In Awake the object deactivates itself and
 * registers with GameStatus. prepareTrophiesToAnimate builds a one-time queue from trophies still
 * flagged to animate. Calling update shows the next trophy only while this object is inactive.
 * Each shown trophy has its flag cleared, a sound played and the object enabled. The enable and
 * disable callbacks track isActive, so the next trophy appears only after hideTrophy or another
 * deactivation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TrophyAnimation : MonoBehaviour
{
	public GameStatus gameStatus;

	public Image trophyImage;
	public Text trophyText;

	private Sprite[] trophySprites;

	private List<Trophy> trophyList;
	private List<Trophy> trophiesToAnimateList;

	private int[] trophiesToAnimate;
	private int count;

	private bool isReady;
	public bool isAnimating;

	private bool isActive;

	void Awake()
	{
		this.gameObject.SetActive(false);
		if (!this.isReady)
        { 
			this.gameStatus.setTrophyAnimation(this);
		}
	}

	public void prepareTrophiesToAnimate() { 
		// isReady is never cleared in this class, so the queue is built only once.
		if (this.isReady)
			return;
		this.trophiesToAnimateList = new List<Trophy>();

		if (this.trophySprites == null) { 
			this.trophySprites = this.gameStatus.getTrophySprites();
		}

		if (this.trophyList == null) {
			this.trophyList = GameStatus.trophyList;
		}

		this.isAnimating = false;
		for (int i = 0; i < trophyList.Count; i++)
        {
			if (this.trophyList [i].isToAnimate ()) { 
				this.trophiesToAnimateList.Add (this.trophyList [i]);
				if (!this.isAnimating)
					this.isAnimating = true;
            }
        }

		this.isReady = true;
	}

	public void animateTrophies() {
		// Once the queue is empty, isAnimating goes false and update stops calling this.
		if (this.trophiesToAnimateList.Count > 0) {
			this.trophyText.text = this.trophiesToAnimateList [0].getTitle ();
			this.trophyImage.sprite = this.trophySprites [this.trophiesToAnimateList [0].getSpriteId ()];
			this.trophiesToAnimateList [0].animate ();
			GameStatus.playWoosh ();
			this.trophiesToAnimateList.RemoveAt (0);
			this.gameObject.SetActive (true);
		} else {
			this.isAnimating = false;
		}
	}

	/// <summary>
	/// Lower-case, so Unity does not call it; other code must call it every frame.
	/// </summary>
	public void update() {
		if (this.isAnimating)
        { 
			if (!this.isActive)
				this.animateTrophies();
        }
	}

	public void initiateTrophyAnimation(int[] trophiesToAnimate) {
		this.trophiesToAnimate = trophiesToAnimate;
	}


	public void showTrophy()
	{
		this.gameObject.SetActive (true);
	}

	void OnEnable() { 
		this.isActive = true;
	}

	void OnDisable() { 
		this.isActive = false;
	}

	private void prepateTrophyToAnimate()
	{
	}

	public void hideTrophy()
	{
		this.gameObject.SetActive (false);
	}

}
