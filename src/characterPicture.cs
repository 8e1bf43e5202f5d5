using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A fighter's portrait outside the arena: either a boss face or a copy of the 9 parts that
/// CharacterBuilder drew. It also holds the canvas where the fighter's floating texts and bubble
/// show.
/// </summary>
public class characterPicture : MonoBehaviour {

    public Transform playerCanvas;
    public Image[] parts = new Image[9];
    public Image face;
    public Sprite[] faces;

    public Transform getPlayerCanvas() {
        return playerCanvas;
    }

    /// <summary>
    /// Shows boss face id in place of the parts.
    /// </summary>
    public void update(int id) {
        if (face == null) {
            return;
        }
        face.sprite = (faces != null && id >= 0 && id < faces.Length) ? faces[id] : null;
        face.gameObject.SetActive(true);
        for (int i = 0; i < parts.Length; i++) {
            if (parts[i] != null) {
                parts[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Copies sprite and colour of each drawn part; parts CharacterBuilder hid stay hidden.
    /// </summary>
    public void update(SpriteRenderer[] spriteRenderer) {
        if (face != null) {
            face.gameObject.SetActive(false);
        }
        for (int i = 0; i < parts.Length && i < spriteRenderer.Length; i++) {
            if (parts[i] == null || spriteRenderer[i] == null) {
                continue;
            }
            parts[i].sprite = spriteRenderer[i].sprite;
            parts[i].color = spriteRenderer[i].color;
            parts[i].gameObject.SetActive(spriteRenderer[i].gameObject.activeSelf);
        }
    }
}
