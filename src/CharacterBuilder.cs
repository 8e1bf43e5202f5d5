/*
 * Builds a layered character from nine child parts, each either a UI Image or a SpriteRenderer
 * depending on isImage, and fills them from a SavedCharacterDisplay, tinting the eye and hair
 * layers. initiate caches the first nine children and their starting scale. updateSprites calls it
 * when isInitiated is false, and both setUpReference overloads call it directly after storing
 * their references. updateSize scales every part with strength, and the transform methods recolour
 * parts and set isTransformed, so a later sprite-mode refresh keeps those colours. Bosses skip
 * part caching, sizing and sprite refresh, and are darkened or restored as one Image.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharacterBuilder : MonoBehaviour 
{	
    public GameStatus gameStatus;
    public bool isImage;
    public bool isPlayer;
	public Player player;
	private SavedCharacterDisplay savedCharacter;

	/// <summary>
	/// Slot order follows the child order: index 1 takes the eye colour, 2, 3 and 5 take the hair
	/// colour, and 3 is hidden when the outfit hides hair.
	/// </summary>
	private SpriteRenderer[] bodySprite = new SpriteRenderer[9];
	private Image[] bodyImage = new Image[9];
	/// <summary>
	/// Filled only on the image path by hideEnemy, so that unhideEnemy can put each part's colour
	/// back.
	/// </summary>
	private Color[] savedColors = new Color[9];
	private EnemySlot enemySlot;
	public bool isBoss;
	public bool isCritter;

	public bool isInitiated;
	private Vector3 initialSize;
	public bool isBattle;
	private Inventory inv;
	/// <summary>
	/// While true, updateSprites in sprite mode leaves the eye and hair tints set by a
	/// transformation untouched.
	/// </summary>
	private bool isTransformed;

	private void initiate()
	{
		// Set before the boss check, so bosses also get the correct isBattle value.
		isBattle = gameStatus.scene == "BattleScene";

		// Bosses return before isInitiated is set, so every later updateSprites call comes back
		// here and returns.
		if(isBoss)
        {
			return;
        }

		if (isPlayer)
        {
			savedCharacter = gameStatus.getPlayerSavedCharacter();

			if (inv != null)
			{
				inv = gameStatus.inventory.transform.GetComponent<Inventory>();
			}
		}

		if(isImage)
        {
			for (int i = 0; i < bodyImage.Length; i++)
			{
				// Needs at least nine children in slot order. GetChild throws when the index is
				// past the child count.
				Transform t = this.GetComponent<Transform>().GetChild(i);
				bodyImage[i] = t.GetComponent<Image>();
			}

			// The first part's scale is the base that updateSize multiplies for every part.
			initialSize = bodyImage[0].GetComponent<Transform>().localScale;
		}
		else
        {
			for (int i = 0; i < bodySprite.Length; i++)
			{
				Transform t = this.GetComponent<Transform>().GetChild(i);
				bodySprite[i] = t.GetComponent<SpriteRenderer>();
			}

			initialSize = bodySprite[0].GetComponent<Transform>().localScale;


			// Non-player sprite characters get their root x scale negated, so they face the
			// opposite way to the player.
			if(!isPlayer)
            {
				Transform mirroredTransform = GetComponent<Transform>();
				mirroredTransform.localScale = new Vector2(mirroredTransform.localScale.x * -1f, mirroredTransform.localScale.y);
			}
		}

		isInitiated = true;
	}

    public void hideButtons()
    {
        if (gameStatus != null)
        {
            gameStatus.getPlayer().hideButtons();
        }
    }

    public void updateSize()
    {
		if(isBoss)
        {
			return;
        }

		// Size grows by 0.25 for every 30 strength and is capped at 1.25. For example, strength 12
		// gives 1 + 0.4 × 0.25 = 1.1, and strength 30 or more gives 1.25.
		float size = 0f;

        if (isPlayer)
        {
			size = 1f + (gameStatus.getStrength() / 30f) * 0.25f;
		}
		else
		{
			size = 1f + (gameStatus.currentEnemy.strength / 30f) * 0.25f;
		}

        if (size >= 1.25f)
        {
			size = 1.25f;
        }

		// Lifts the parts as they grow and resets their x position to 0. Size 1.1 gives an offset
		// of 0.015, and the cap gives 0.0375.
		float yOffset = (0.15f) * (size - 1f);

		if(isImage)
        {
            for (int i = 0; i < bodyImage.Length; i++)
            {
				Transform t = bodyImage[i].GetComponent<Transform>();
				t.localPosition = new Vector2(0, yOffset);
				t.localScale = new Vector3(initialSize.x * size, initialSize.y * size, initialSize.z * size);
			}
		}
        else
        {
			for (int i = 0; i < bodySprite.Length; i++)
			{
				Transform t = bodySprite[i].GetComponent<Transform>();
				t.localPosition = new Vector2(0, yOffset);
				t.localScale = new Vector3(initialSize.x * size, initialSize.y * size, initialSize.z * size);
			}
		}	
	}

	public void pierce()
    {
        player.getOpponent().setPierceEffect();
    }

	public void backStab()
	{
        player.getOpponent().setBackStabEffect();
	}

	public void finishAction() //only called by the enemy version when their attack animation is finished
    {
		if (!isPlayer)
		{
			gameStatus.stopWait();
		}
	}

	public void updateSprites()
	{
		// savedCharacter must already be set. Player builders fetch it from gameStatus inside
		// initiate, and the others receive it through setUpReference.
		if (!isInitiated)
		{
			initiate();
		}

		if(isBoss)
        {
			return;
        }

        if (isImage)
        {
			for (int i = 0; i < bodyImage.Length; i++)
			{
				var obj = bodyImage[i].transform.gameObject;
				// A null sprite marks an empty slot, so that part is deactivated and skipped.
				bodyImage[i].sprite = savedCharacter.getSprite(i);

				if (bodyImage[i].sprite == null)
				{
					if (obj.activeSelf)
					{
						obj.SetActive(false);
					}

					continue;
				}
				else if (!isBattle && savedCharacter.hidesHair && i == 3)
				{
					if (obj.activeSelf)
					{
						obj.SetActive(false);
					}

					continue;
				}

				if (!obj.activeSelf)
				{
					obj.SetActive(true);
				}

				// Only the eye and hair slots are tinted here. The other parts keep whatever
				// colour they already have.
				if (i == 1)
				{
					bodyImage[i].color = savedCharacter.getEyeColor();
				}
				else if (i == 2 || i == 3 || i == 5)
				{
					bodyImage[i].color = savedCharacter.getHairColor();
				}
			}
		}else
        {
            for (int i = 0; i < bodySprite.Length; i++)
            {
                var obj = bodySprite[i].gameObject;
                bodySprite[i].sprite = savedCharacter.getSprite(i);

                if (bodySprite[i].sprite == null)
                {
                    if (obj.activeSelf)
                    {
                        obj.SetActive(false);
                    }

                    continue;
                }else if(savedCharacter.hidesHair && i == 3)
                {
                    if (obj.activeSelf)
                    {
                        obj.SetActive(false);
                    }

                    continue;
                }

                if (!obj.activeSelf)
                {
                    obj.SetActive(true);
                }

                // While a transformation is active, its colours survive this refresh.
                if (!isTransformed)
                {
                    if (i == 2 || i == 3 || i == 5)
                    {
                        bodySprite[i].color = savedCharacter.getHairColor();
                    }
                    else if (i == 1)
                    {
                        bodySprite[i].color = savedCharacter.getEyeColor();
                    }
                }
            }

            // Every sprite-mode refresh passes the renderers to player, so player must be set even
            // for non-player builders.
            player.updatePicture(bodySprite);
        }    

		
	}

	public void setUpReference(SavedCharacterDisplay savedCharacter)//if it's the player then this is all that's used
	{
		this.savedCharacter = savedCharacter;
		initiate();
		updateSprites();
	}

	public void setUpReference(GameStatus gameStatus, SavedCharacterDisplay savedCharacter, EnemySlot enemySlot)
    {
		// gameStatus has to be stored before initiate, because initiate reads its scene.
		this.gameStatus = gameStatus;
		this.savedCharacter = savedCharacter;
		this.enemySlot = enemySlot;
		initiate();
		updateSprites();
	}

	public void bringToFront()
    {
		// bodySprite stays empty for image-mode builders, for bosses and before initiation, so
		// this check makes the method do nothing for them.
		if (bodySprite[0] == null)
		{
			return;
		}

		for (int i = 0; i < bodySprite.Length; i++)
		{
			bodySprite[i].sortingLayerName = "GladiatorFront";
		}
	}

	public void brintToBack()
	{
		if (bodySprite[0] == null)
        {
			return;
        }

		for (int i = 0; i < bodySprite.Length; i++)
        {
			bodySprite[i].sortingLayerName = "Gladiator";
		}
	}

	public void bash()
	{
		player.createSplashEffect("bashGroundExplosionPrefab", this.transform);
		player.getOpponent().setBashEffect();
	}

	public void makeDustFart()
    {
		player.initDust(transform);
    }

	/// <summary>
	/// Sprite mode only. Turns slot 0 red and the eyes black; revertFromBerserk sets them back to
	/// white and the saved eye colour.
	/// </summary>
	public void transformBerserk()
	{
		isTransformed = true;
		bodySprite[0].color = new Color(1f, 0f, 0f);
		bodySprite[1].color = new Color(0, 0, 0);
	}

	public void transformStrengthen()
	{
		isTransformed = true;
		bodySprite[1].color = new Color(1f, 1f, 1f);
		bodySprite[2].color = savedCharacter.getHairColor(5);
		bodySprite[3].color = savedCharacter.getHairColor(5);
		bodySprite[5].color = savedCharacter.getHairColor(5);
	}

	public void revertFromStrenghten()
    {
		isTransformed = false;
		bodySprite[1].color = savedCharacter.getEyeColor();
		bodySprite[2].color = savedCharacter.getHairColor();
		bodySprite[3].color = savedCharacter.getHairColor();
		bodySprite[5].color = savedCharacter.getHairColor();
	}

	public void revertFromBerserk()
	{
		isTransformed = false;
		bodySprite[0].color = new Color(1f, 1f, 1f);
		bodySprite[1].color = savedCharacter.getEyeColor();
	}

	public void killPlayer()
    {
        player.killPlayerAnimation();
    }

	/// <summary>
	/// updateSprites restores eye and hair tints only if isTransformed was cleared first; otherwise
	/// the transformation colours remain.
	/// </summary>
	public void revert()
	{
		updateSprites();
	}

	public void miss()
	{
		player.miss();
	}

	public void hitOpponent()
	{
		player.hitPlayer();
	}

	public void criticalHit()
	{
		player.critPlayer();
	}

	public void moveBack()
    {
		player.move("back");
    }

	/// <summary>
	/// Critters return before the slot is hidden. Bosses darken their own Image, image-mode parts
	/// have their colours saved and then set to black, and sprite-mode characters only hide the
	/// slot.
	/// </summary>
	public void hideEnemy() //called when the player first gives you the quest
    {
		if(isCritter)
        {
			return;
        }

        if (enemySlot != null)
		{
			enemySlot.hideSlot();
		}

		if (isBoss)
		{
			GetComponent<Transform>().GetComponent<Image>().color = new Color(0f, 0f, 0f);
		}
		else if (isImage)
		{
			for (int i = 0; i < bodyImage.Length; i++)
			{
				savedColors[i] = bodyImage[i].color;

				bodyImage[i].color = new Color(0, 0, 0);
			}
		}
	}

	public void unhideEnemy()
    {
		Debug.Log("UNLOCKING ENEMY");

		if (isBoss)
		{
			Debug.Log("UNLOCKING BOSSSSSSS");
			GetComponent<Transform>().GetComponent<Image>().color = new Color(1f, 1f, 1f);
		}
		else if(isImage)
		{
			for (int i = 0; i < bodyImage.Length; i++)
			{
				bodyImage[i].color = savedColors[i];
			}
		}
	}

	public void hitGround()
    {
        player.createSplashEffect("hitGroundExplosionPrefab");
		player.playSound("smash");
		player.playSound("gruntsound");
		player.gameStatus.shakeCameraVertical();
    }

	private void rotate(Transform bodyPart, int index)
	{
		if (index == 3 || index == 4 || index == 5 || index == 7) //Head, Ears, Hair, Nose
		{
			bodyPart.localScale = new Vector2(bodyPart.localScale.x * -1f, bodyPart.localScale.y);
		}
	}
}
