using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Snaps the sprite to the pixel grid only while it is drawn, then OnRenderObject puts the recorded
/// position back, so gameplay code never sees the snapped value.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
[ExecuteInEditMode]
public class PixelSnap : MonoBehaviour
{
    private Sprite sprite;

    private Vector3 actualPosition;
    private bool shouldRestorePosition;


    private void Start()
    {
        SpriteRenderer sr = this.GetComponent<SpriteRenderer>();

        if (sr != null)
            this.sprite = sr.sprite;
        else
            this.sprite = null;
    }

    /// <summary>
    /// Runs per camera before drawing. Nothing moves unless that camera has a PixelPerfectCamera
    /// with retroSnap on.
    /// </summary>
    private void OnWillRenderObject()
    {
        Camera camera = Camera.current;

        if (!camera)
            return;

        PixelPerfectCamera cameraPP = camera.GetComponent<PixelPerfectCamera>();
        bool enabled = cameraPP == null ? false : cameraPP.retroSnap;

        if (!enabled)
            return;

        // Record actual position for later restore
        this.shouldRestorePosition = true;
        // Recorded before any change so the restore returns the exact unsnapped position.
        this.actualPosition = this.transform.position;

        // Screen pixels per world unit. For example, 720 pixels high with orthographicSize 5 gives
        // 72.
        float cameraOrthoPixels = camera.pixelHeight / (2f * camera.orthographicSize);
        float cameraOrthoPixels_Fractional = 1f / cameraOrthoPixels;

        // Magic values to compensate for half-pixel offsets
        // due to non-pixel-aligned rendering or something

        // Pixel count illustration of this:
        //    cam = 2, 1, 2, 1, 2, 1, 2, 1, 2
        //      0 = 0, 2, 2, 4, 4, 6, 6, 8, 8

        // ie for odd pixelCounts, we need to offset the pixel alignment
        // Note: this only matters for the center pixel, other pixels exhibit this behaviour normally
        // One important property is that these offsets should be identical across all target devices
        // (ie they should be derived from the same logic, pixelcount)
        //
        // This is because even if we pixel-align the position when the object is unskewed, 
        // there will still be moiré between devices / resolutions

        Vector2 camPos = camera.transform.position.xy();
        Vector2 actualPos = this.actualPosition.xy();
        Vector2 targetPos = actualPos - camPos; // xy to origin

        Vector2 pixelPerfectOffset = new Vector2(0, 0);
        // With an odd pixel count the centre pixel sits half a pixel off, so the grid is shifted
        // by 0.5. With an even count it is not shifted.
        pixelPerfectOffset.x = camera.pixelWidth % 2 == 0 ? 0 : 0.5f;
        pixelPerfectOffset.y = camera.pixelHeight % 2 == 0 ? 0 : 0.5f;

        // The pixelsPerUnit may not always be nice numbers (like 32 or 16, anything to the power of 2)
        // Moving beyond one pixel works, but too-small changes might not.
        // So we need to round to fractional pixels :|
        // We still want to maintain a fully-snapped alignment.

        Vector2 spriteFractionalPixels = new Vector2(0, 0); // helps to transform from nice-pixels to funky-unit-pixels
        Vector2 spritePivotOffset = new Vector2(0, 0);

        if (this.sprite != null)
        {
            // Keeps only the fractional part of the pivot; a pivot of (16.5, 8) gives (0.5, 0).
            Vector2 spritePivot = this.sprite.pivot - new Vector2(Mathf.Floor(this.sprite.pivot.x), Mathf.Floor(this.sprite.pivot.y));

            if (enabled)
                spritePivotOffset = spritePivot;
            else
            {
                // addresses pivot misalignment
                // when sprite.pivot.x/y is a fractional number
                // basically transforms direction / fractional pixels
                float pixelPerUnitMultiplier = cameraOrthoPixels / this.sprite.pixelsPerUnit;
                spritePivot *= pixelPerUnitMultiplier;

                spritePivotOffset = spritePivot - new Vector2(Mathf.Floor(spritePivot.x), Mathf.Floor(spritePivot.y));
                spriteFractionalPixels = spritePivot - spritePivotOffset;

            }
        }

        if (enabled)
        {
            float assetsPixelsPerUnit = cameraPP.assetsPixelsPerUnit;
            float assetsPixelsPerUnit_Fractional = 1f / assetsPixelsPerUnit;

            // Converts the half-pixel shift from screen pixels to asset pixels. For example, 72
            // screen pixels per unit with 16 asset pixels per unit gives 4.5, so 0.5 becomes about
            // 0.11.
            float pixelPerfectMultiplier = cameraOrthoPixels / assetsPixelsPerUnit;

            pixelPerfectOffset.x /= pixelPerfectMultiplier;
            pixelPerfectOffset.y /= pixelPerfectMultiplier;

            // Rounds to whole asset pixels relative to the camera. The offsets are taken off
            // before rounding and added back after, so the grid itself is shifted. At 16 pixels
            // per unit with no offsets, x = 1.03 gives 16.48, which rounds to 16, so x = 1.0.
            targetPos.x = (Mathf.Round((targetPos.x / assetsPixelsPerUnit_Fractional) - pixelPerfectOffset.x - spritePivotOffset.x) + pixelPerfectOffset.x + spritePivotOffset.x) * assetsPixelsPerUnit_Fractional;
            targetPos.y = (Mathf.Round((targetPos.y / assetsPixelsPerUnit_Fractional) - pixelPerfectOffset.y - spritePivotOffset.y) + pixelPerfectOffset.y + spritePivotOffset.y) * assetsPixelsPerUnit_Fractional;
        }
        else
        {
            targetPos.x = (Mathf.Round((targetPos.x / cameraOrthoPixels_Fractional) - pixelPerfectOffset.x - spritePivotOffset.x) + pixelPerfectOffset.x + spritePivotOffset.x + spriteFractionalPixels.x) * cameraOrthoPixels_Fractional;
            targetPos.y = (Mathf.Round((targetPos.y / cameraOrthoPixels_Fractional) - pixelPerfectOffset.y - spritePivotOffset.y) + pixelPerfectOffset.y + spritePivotOffset.y + spriteFractionalPixels.y) * cameraOrthoPixels_Fractional;
        }

        // Back to world space; z is left as recorded.
        actualPos = targetPos + camPos; // xy back to camera
        this.transform.position = new Vector3(actualPos.x, actualPos.y, this.actualPosition.z);
    }

    private void OnRenderObject()
    {
        // restore position
        if (this.shouldRestorePosition)
        {
            // Cleared so that a draw without a prior snap does not reset to a stale position.
            this.shouldRestorePosition = false;
            this.transform.position = this.actualPosition;
        }
    }
}
