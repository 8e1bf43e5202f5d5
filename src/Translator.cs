/*
 * Holds the game's current language and swaps UI text, fonts and gladiator dialog lines to match
 * it. Awake reads the saved language, or maps the device language when none is saved, and persists
 * it. It then records each assigned Text's authored string as its lookup key and parses two JSON
 * resources into Translation and GladiatorString arrays. Start and changeLanguage then pick the
 * font and rewrite every keyed Text. Other classes read the static language and currentFont, and
 * every lookup needs the arrays that Awake builds.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class Translator : MonoBehaviour
{
    [Header("MAIN MENU")]
    public Text main_language;
    /// <summary>
    /// Entries may be null; each non-null entry's text at Awake time becomes its translation key.
    /// </summary>
    public Text[] textToTranslate;
    public Font[] fonts;
    /// <summary>
    /// Static so other components, such as TrophyPanel, can reuse the font chosen for the current
    /// language.
    /// </summary>
    public static Font currentFont;

    /// <summary>
    /// Reused for both JSON files, so after Awake it holds the dialog data rather than the
    /// translations.
    /// </summary>
    private JsonData translationData;
    private JsonData GladiatorStringData;
    private Translation[] translationArray;
    private GladiatorString[] gladiatorStringArray;
    /// <summary>
    /// Parallel to textToTranslate: index i holds the key captured from textToTranslate[i].
    /// </summary>
    private string[] textCode;

    public const string CURRENT_LANGUAGE = "current_game_language";
    /// <summary>
    /// Index into fonts: 1 for "ja" and "ko", 0 for every other language.
    /// </summary>
    public static int fontID;

    /// <summary>
    /// The array order is the cycling order used by changeLanguage.
    /// </summary>
    private string[] languages = new string[] { "en", "ja", "ko", "sp", "br", "ru", "pol" };
    /// <summary>
    /// Static and shared by all instances; it stays "en" until loadLanguage runs.
    /// </summary>
    private static string language = "en";

    void Awake()
    {
        this.loadLanguage();

        // Overwrites any fonts assigned in the inspector; currentFont stays fonts[0] until
        // updateLanguage runs.
        this.fonts = new Font[2];
        this.fonts[0] = Resources.Load<Font>("Fonts/coders_crux");
        this.fonts[1] = Resources.Load<Font>("Fonts/jackeyfont");
        Translator.currentFont = this.fonts[0];

        // The keys must be captured before updateLanguage overwrites the texts, or the second pass
        // would look up translated strings instead of codes.
        this.textCode = new string[this.textToTranslate.Length];
        for (int i = 0; i < this.textCode.Length; i++)
        {
            // A null slot gets a null key, which updateLanguage skips.
            this.textCode[i] = this.textToTranslate[i] != null ? this.textToTranslate[i].text : null;
        }

        TextAsset translationsAsset = Resources.Load<TextAsset>("Setup/Translations");
        // The resource must be a top-level JSON array, because Count and the index below treat it
        // as one.
        this.translationData = JsonMapper.ToObject(translationsAsset.text);
        this.translationArray = new Translation[this.translationData.Count];
        for (int i = 0; i < this.translationData.Count; i++)
        {
            // Each element is turned back into JSON text and re-read by JsonUtility, so JSON keys
            // must match the field names and missing languages stay null.
            this.translationArray[i] = Translation.createFromJSON(this.translationData[i]);
        }

        TextAsset dialogAsset = Resources.Load<TextAsset>("Setup/GladiatorDialog");
        this.translationData = JsonMapper.ToObject(dialogAsset.text);
        this.gladiatorStringArray = new GladiatorString[this.translationData.Count];
        for (int i = 0; i < this.translationData.Count; i++)
        {
            this.gladiatorStringArray[i] = GladiatorString.createFromJSON(this.translationData[i]);
        }
    }

    private void loadLanguage()
    {
        // The device language is used only when nothing is saved, and the result is written back
        // at once. For example, a first launch on a Russian system stores "ru".
        Translator.language = PlayerPrefs.GetString(CURRENT_LANGUAGE, this.getSystemLanguage());
        Translator.saveCurrentLanguage();
    }

    private string getSystemLanguage()
    {
        string systemLanguage = "en";
        switch (Application.systemLanguage)
        {
            // Unity's Portuguese maps to the code "br".
            case SystemLanguage.Portuguese:
                systemLanguage = "br";
                break;
            case SystemLanguage.Russian:
                systemLanguage = "ru";
                break;
            case SystemLanguage.Japanese:
                systemLanguage = "ja";
                break;
            case SystemLanguage.Korean:
                systemLanguage = "ko";
                break;
            case SystemLanguage.Polish:
                systemLanguage = "pol";
                break;
            case SystemLanguage.Spanish:
                systemLanguage = "sp";
                break;
            default:
                systemLanguage = "en";
                break;
        }

        // Only codes present in languages are returned.
        for (int i = 0; i < this.languages.Length; i++)
        {
            if (systemLanguage == this.languages[i])
                return systemLanguage;
        }
        return "en";
    }

    public static void saveCurrentLanguage()
    {
        PlayerPrefs.SetString(CURRENT_LANGUAGE, Translator.language);
    }

    void Start()
    {
        this.updateLanguage();
    }

    private void updateLanguage()
    {
        // Only "ja" and "ko" switch to the second font.
        if (Translator.language == "ja" || Translator.language == "ko")
        {
            Translator.fontID = 1;
            Translator.currentFont = this.fonts[Translator.fontID];
        }
        else
        {
            Translator.fontID = 0;
            Translator.currentFont = this.fonts[Translator.fontID];
        }

        if (this.main_language != null)
        {
            this.main_language.font = Translator.currentFont;
            this.main_language.alignByGeometry = true;
            // This label is looked up by the fixed key "language" with id -1, so only the entry
            // code can match it.
            this.main_language.text = this.findTranslation("language", -1);
        }

        for (int i = 0; i < this.textToTranslate.Length; i++)
        {
            if (this.textCode[i] != null)
            {
                this.textToTranslate[i].font = Translator.currentFont;
                this.textToTranslate[i].alignByGeometry = true;
                // Passing the index lets findTranslation also match on the slot's GameObject name.
                this.textToTranslate[i].text = this.translate(this.textCode[i], i);
            }
        }
    }

    public string translate(string textString)
    {
        return this.translate(textString, -1);
    }

    /// <summary>
    /// With a slot id, an earlier slot with the same key has already been translated in
    /// updateLanguage's loop, so its text is reused. With id -1 the loop body does not run and the
    /// lookup goes to findTranslation.
    /// </summary>
    public string translate(string textString, int id)
    {
        // A null key yields the literal "ERROR" instead of throwing.
        if (textString == null)
            return "ERROR";

        for (int i = 0; i < id; i++)
        {
            if (id == -1)
            {
                if (this.textCode[i] == textString.ToLower())
                    return this.textToTranslate[i].text;
            }
            else if (this.textCode[id] == this.textCode[i])
            {
                return this.textToTranslate[i].text;
            }
        }
        return this.findTranslation(textString, id);
    }

    public void changeLanguage(string direction)
    {
        // If the current language is not in the list, index stays 0 and cycling starts from "en".
        int index = 0;
        for (int i = 0; i < this.languages.Length; i++)
        {
            if (this.languages[i] == Translator.language)
                index = i;
        }

        // Only "left" steps backward and any other string steps forward, wrapping at both ends.
        // For example, "en" (0) going left becomes "pol" (6), and "pol" going right becomes "en".
        if (direction == "left")
        {
            index--;
            if (index < 0)
                index = this.languages.Length - 1;
        }
        else
        {
            index++;
            if (index > this.languages.Length - 1)
                index = 0;
        }

        // The new language is applied but not saved here; saveCurrentLanguage must be called for
        // it to survive a restart.
        Translator.language = this.languages[index];
        this.updateLanguage();
        GameStatus.playClick();
    }

    //falls back to english when there is no text for the current language
    private string[] selectGladiatorStrings(GladiatorString entry)
    {
        string[] localized = null;
        // "en" and unknown codes leave localized null, so the English lines are returned.
        switch (Translator.language)
        {
            case "sp":
                localized = entry.sp;
                break;
            case "br":
                localized = entry.br;
                break;
            case "ru":
                localized = entry.ru;
                break;
            case "ja":
                localized = entry.ja;
                break;
            case "ko":
                localized = entry.ko;
                break;
            case "pol":
                localized = entry.pol;
                break;
        }
        // A language with no lines, or "en", falls back to the English lines.
        return localized != null && localized.Length > 0 ? localized : entry.en;
    }

    public string[] getGladiatorStringArray(string code)
    {
        // The first entry with a matching code wins, and an unknown code returns null.
        for (int i = 0; i < this.gladiatorStringArray.Length; i++)
        {
            if (this.gladiatorStringArray[i].code == code)
                return this.selectGladiatorStrings(this.gladiatorStringArray[i]);
        }
        return null;
    }

    public string getGladiatorString(string code)
    {
        string[] strings = null;
        // The loop keeps going after a match, so with duplicate codes the last entry wins.
        for (int i = 0; i < this.gladiatorStringArray.Length; i++)
        {
            if (this.gladiatorStringArray[i].code == code)
                strings = this.selectGladiatorStrings(this.gladiatorStringArray[i]);
        }

        // Picks one line at random; an unknown code gives "!", and an empty English array would make the
        // index out of range.
        if (strings != null)
            return strings[Random.Range(0, strings.Length)];
        return "!";
    }

    private static string orEnglish(string localized, string english)
    {
        // Null and empty strings both count as missing.
        return string.IsNullOrEmpty(localized) ? english : localized;
    }

    private string findTranslation(string textString, int textID)
    {
        Text textObject = null;
        // The result starts as the key itself, so an unmatched key is shown as-is.
        string result = string.Empty + textString;
        if (textID != -1)
            textObject = this.textToTranslate[textID];

        for (int i = 0; i < this.translationArray.Length; i++)
        {
            Translation entry = this.translationArray[i];
            bool found;
            // Codes are compared case-insensitively with the key. Only the code side is lowercased
            // against the GameObject name, so a name with capitals never matches.
            if (textObject == null)
                found = entry.code.ToLower() == textString.ToLower();
            else
                found = entry.code.ToLower() == textString.ToLower() || entry.code.ToLower() == textObject.gameObject.name;

            if (!found)
                continue;

            // The loop has no break, so when several entries match, the last one sets the result.
            switch (Translator.language)
            {
                case "sp":
                    result = orEnglish(entry.sp, entry.en);
                    break;
                case "ru":
                    result = orEnglish(entry.ru, entry.en);
                    break;
                case "br":
                    result = orEnglish(entry.br, entry.en);
                    break;
                case "ja":
                    result = orEnglish(entry.ja, entry.en);
                    break;
                case "ko":
                    result = orEnglish(entry.ko, entry.en);
                    break;
                case "pol":
                    result = orEnglish(entry.pol, entry.en);
                    break;
                default:
                    // "en" and unlisted codes use entry.en with no fallback, so an empty en gives
                    // an empty string.
                    result = entry.en;
                    break;
            }
        }
        return result;
    }

    public static string getLanguage()
    {
        return Translator.language;
    }
}

/// <summary>
/// One row of the Translations resource. JsonUtility maps JSON keys to these field names exactly,
/// so the names must match the file.
/// </summary>
[System.Serializable]
public class Translation
{
    public string code;
    public string en;
    public string sp;
    public string ru;
    public string br;
    public string ja;
    public string ko;
    public string pol;

    public static Translation createFromJSON(JsonData data)
    {
        return JsonUtility.FromJson<Translation>(data.ToJson());
    }
}

/// <summary>
/// One dialog entry, holding a list of alternative lines for each language; getGladiatorString
/// picks one at random.
/// </summary>
[System.Serializable]
public class GladiatorString
{
    public string code;
    public string[] en;
    public string[] sp;
    public string[] ru;
    public string[] br;
    public string[] ja;
    public string[] ko;
    public string[] pol;

    public static GladiatorString createFromJSON(JsonData data)
    {
        return JsonUtility.FromJson<GladiatorString>(data.ToJson());
    }
}
