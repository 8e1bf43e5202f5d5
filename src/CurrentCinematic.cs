/*
 * Defines the data for a cinematic: its id, its lookup code, and ordered speakers, each with a
 * stage side, an optional animator trigger and dialogue per language. createFromJSON turns a
 * LitJson node back into JSON text and lets JsonUtility fill the fields by name, so JSON keys must
 * match the field names exactly. speakerImage is not read from JSON; Cinematic.loadSpeakers fills
 * it with the loaded prefab.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
public class CurrentCinematic
{
    public int id;
    public string code;
    public Speaker[] speakers;

    public static CurrentCinematic createFromJSON(JsonData cinematicData)
    {
        return JsonUtility.FromJson<CurrentCinematic>(cinematicData.ToJson());
    }
}

[System.Serializable]
public class Speaker
{
    public string name;
    public string position;
    public string animatorState;
    public string[] dialog;

    /// <summary>
    /// Per-language lines; a missing or empty array falls back to dialog.
    /// </summary>
    public string[] dialog_sp;
    public string[] dialog_br;
    public string[] dialog_ru;
    public string[] dialog_ja;
    public string[] dialog_ko;
    public string[] dialog_pol;

    public GameObject speakerImage;
    public Animator animator;
    public int currentDialogID;
}
