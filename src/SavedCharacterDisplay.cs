using UnityEngine;

/// <summary>
/// The look of one gladiator (GameStatus keeps one per fighter; index 0 is the player): body, hair,
/// beard and colours, the equipment drawn on it, its name and its lock and alive state.
///
/// CharacterBuilder draws it as 9 layered parts, getSprite(0..8):
///   0 body     Sprites/Unit/character[bodyID]            (4 sprites: character_0..3)
///   1 eyes     Sprites/Unit/eye_color, tinted with the eye colour
///   2 eyebrows Sprites/Unit/eye_brow, tinted with the hair colour
///   3 hair     Sprites/Unit/hair[hairID]                 (8 sprites: hair_0..7), hair colour, hidden under a helmet that hides hair
///   4 armor    Sprites/Unit/character_items_armors[armorID]
///   5 beard    Sprites/Unit/beard[beardID]               (6 sprites: beard_0..5), hair colour
///   6 helmet   Sprites/Unit/character_items_helmets[helmetID]
///   7 shield   Sprites/Unit/character_items_shields[shieldID]
///   8 weapon   Sprites/Unit/character_items_weapons[weaponID]
/// Equipment ids are the items' spriteid (-1 = nothing worn), so each equipment sheet needs
/// max(spriteid) + 1 sprites. An id outside its sheet gives no sprite, and the part is hidden.
/// Colours: 8 hair colours (5 is blonde, the strengthen tint) and 6 eye colours from GameStatus.
/// </summary>
public class SavedCharacterDisplay
{
    /// <summary>
    /// The player's look (hair, body, beard, hair colour, eye colour), kept across a restart of the
    /// run; GameStatus writes it back to the save after a reset.
    /// </summary>
    public static int[] savedPlayer = new int[5];
    public static string savedPlayerName = "N/A";

    public string characterName = "N/A";
    public bool locked = true;
    public bool alive = true;
    public bool hidesHair = false;

    public int hairID, bodyID, beardID, hairColorID, eyeColorID;
    public int weaponID = -1, armorID = -1, helmetID = -1, shieldID = -1;

    private Sprite[] beard, hair, body, helmet, weapon, shield, armor;
    private Sprite eye, eyeBrow;
    private Color[] hairColors, eyeColors;
    private bool isPlayer = false;

    public SavedCharacterDisplay(Sprite[] beard, Sprite[] hair, Sprite[] body, Sprite eye, Sprite eyeBrow,
        Sprite[] helmet, Sprite[] weapon, Sprite[] shield, Sprite[] armor, Color[] hairColors, Color[] eyeColors)
    {
        this.beard = beard;
        this.hair = hair;
        this.body = body;
        this.eye = eye;
        this.eyeBrow = eyeBrow;
        this.helmet = helmet;
        this.weapon = weapon;
        this.shield = shield;
        this.armor = armor;
        this.hairColors = hairColors;
        this.eyeColors = eyeColors;
    }

    /// <summary>
    /// Makes this the player's look: the remembered look and name, unlocked, alive, nothing worn.
    /// </summary>
    public void generatePlayer()
    {
        isPlayer = true;
        hairID = wrap(savedPlayer[0], count(hair));
        bodyID = wrap(savedPlayer[1], count(body));
        beardID = wrap(savedPlayer[2], count(beard));
        hairColorID = wrap(savedPlayer[3], count(hairColors));
        eyeColorID = wrap(savedPlayer[4], count(eyeColors));
        characterName = savedPlayerName;
        locked = false;
        alive = true;
        resetItems();
    }

    public void generateRandomChar()
    {
        hairID = Random.Range(0, count(hair));
        bodyID = Random.Range(0, count(body));
        beardID = Random.Range(0, count(beard));
        hairColorID = Random.Range(0, count(hairColors));
        eyeColorID = Random.Range(0, count(eyeColors));
        rememberPlayer();
    }

    public void resetItems()
    {
        weaponID = armorID = helmetID = shieldID = -1;
        hidesHair = false;
    }

    /// <summary>
    /// equipment holds the sprite ids in equipment-slot order: weapon, helmet, shield, armor (any
    /// further entries, the rings, are not drawn).
    /// </summary>
    public void updateEquipment(int[] equipment, bool hidesHair)
    {
        weaponID = equipment[0];
        helmetID = equipment[1];
        shieldID = equipment[2];
        armorID = equipment[3];
        this.hidesHair = hidesHair;
    }

    // The character-creation choices take the index directly; a value past either end wraps round.
    public void changeBody(int id)
    {
        bodyID = wrap(id, count(body));
        rememberPlayer();
    }

    public void changeBeard(int id)
    {
        beardID = wrap(id, count(beard));
        rememberPlayer();
    }

    public void changeHair(int id)
    {
        hairID = wrap(id, count(hair));
        rememberPlayer();
    }

    public void changeHairColor(int id)
    {
        hairColorID = wrap(id, count(hairColors));
        rememberPlayer();
    }

    public void changeEyes(int id)
    {
        eyeColorID = wrap(id, count(eyeColors));
        rememberPlayer();
    }

    public Color getHairColor()
    {
        return getHairColor(hairColorID);
    }

    public Color getHairColor(int id)
    {
        return pick(hairColors, id, Color.white);
    }

    public Color getEyeColor()
    {
        return pick(eyeColors, eyeColorID, Color.white);
    }

    public Sprite getSprite(int part)
    {
        switch (part)
        {
            case 0: return pick(body, bodyID, null);
            case 1: return eye;
            case 2: return eyeBrow;
            case 3: return pick(hair, hairID, null);
            case 4: return pick(armor, armorID, null);
            case 5: return pick(beard, beardID, null);
            case 6: return pick(helmet, helmetID, null);
            case 7: return pick(shield, shieldID, null);
            case 8: return pick(weapon, weaponID, null);
        }
        return null;
    }

    private void rememberPlayer()
    {
        if (!isPlayer)
        {
            return;
        }
        savedPlayer[0] = hairID;
        savedPlayer[1] = bodyID;
        savedPlayer[2] = beardID;
        savedPlayer[3] = hairColorID;
        savedPlayer[4] = eyeColorID;
    }

    private static T pick<T>(T[] array, int id, T none)
    {
        if (array == null || id < 0 || id >= array.Length)
        {
            return none;
        }
        return array[id];
    }

    private static int count<T>(T[] array)
    {
        return array == null ? 0 : array.Length;
    }

    private static int wrap(int id, int count)
    {
        if (count <= 0)
        {
            return 0;
        }
        return ((id % count) + count) % count;
    }
}
