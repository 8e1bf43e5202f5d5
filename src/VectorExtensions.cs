using UnityEngine;

/// <summary>
/// Vector helpers used by PixelSnap.
/// </summary>
public static class VectorExtensions
{
    /// <summary>
    /// The x and y of a position, dropping z.
    /// </summary>
    public static Vector2 xy(this Vector3 vector)
    {
        return new Vector2(vector.x, vector.y);
    }
}
