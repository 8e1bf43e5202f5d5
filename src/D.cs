using UnityEngine;

/*
 * Shortcut class for Unity's Debug.Log command, used as:
 * D.l("I know that");
 */

public class D
{
    /// <summary>
    /// Short alias for Debug.Log.
    /// </summary>
    public static void l(string str)
    {
        Debug.Log(str);
    }
}
