/*
 * Drives an orthographic camera in two modes set by isPalace: in the palace it glides and zooms
 * between named spots and pins five UI buttons over their world objects, and elsewhere it eases
 * toward the player while moving and back to its start when still. Awake sizes the view from the
 * aspect ratio, reads first-run and tutorial flags from PlayerPrefs and records start positions.
 * The public update method, given a time step by its caller, then runs shakes, following or
 * travel, plus background parallax. Other methods switch day and night visuals, play sounds
 * through one AudioSource and save the flags.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Animator public_3_animator;
    public Animator public_2_animator;

    public UnityEngine.UI.Button tutorialButton;
    public Transform Player;
    public Player playerScript;
    public Transform background1;
    public Transform background2;
    public Transform background3;
    public Transform background4;
    /// <summary>
    /// Start positions of background1 to background4, filled by initializeBackgroundPostion; an
    /// unassigned layer leaves its slot at zero.
    /// </summary>
    private Vector2[] backgroundInitialPosition = new Vector2[4];
    public Transform shopTransform;
    public Transform masterTransform;
    public Transform trainerTransform;
    public Transform magicTransform;
    public Transform playerTransform;
    public Transform introTransform;
    public Transform doorTransform;
    public Transform skyTransform;
    public Transform palaceZoomTransform;
    /// <summary>
    /// Cached in Awake; update and updateParallax move the camera through it.
    /// </summary>
    private Transform transform;
    public float bgSpeed1;
    public float bgSpeed2;
    public float bgSpeed3;
    public float bgSpeed4;
    public Vector2 Margin, Smoothing;
    public BoxCollider2D Bounds;
    public bool isPalace;
    private float zoomTime = 0.4f;
    /// <summary>
    /// Target orthographic size for the next palace move: moveTo sets it per view and scales it by
    /// screenMultiplier, and update applies it once.
    /// </summary>
    private float zoomSize = 1f;
    private Vector2 initialPosition;
    private Vector2 savedPosition;
    /// <summary>
    /// World corners of Bounds, taken once in Awake, so later changes to the collider are not seen.
    /// </summary>
    private Vector3 _min, _max;
    private Vector3 currentPosition;
    /// <summary>
    /// moving and zoom drive palace travel in update; isFollowing is separate from the IsFollowing
    /// property and gates the one-time snap after a win.
    /// </summary>
    private bool moving, zoom, isFollowing = true;
    private float speed = 0.05f;
    private float initialCameraSize;
    private float zoomTimeStarted;
    /// <summary>
    /// Aspect-based factor from setScreenMultiplier: outside the palace it becomes the orthographic
    /// size itself, and in the palace it scales each zoomSize.
    /// </summary>
    private float screenMultiplier = 1f;
    private float inGameZoom = 1f;
    private bool gameIsWon;
    /// <summary>
    /// 0 means no shake, 1 horizontal and 2 vertical; shakeTimeStarted accumulates the elapsed
    /// seconds passed to update.
    /// </summary>
    private int shakeID;
    private float shakeTimeStarted;
    private float shakeTime;
    public SpriteRenderer[] spritesToColor;
    public Sprite moonSprite;
    public Sprite initialSunSprite;
    public SpriteRenderer sunSprite;
    public GameObject[] objectsToHide;
    public GameObject dayDisplay;
    private AudioSource audioSource;
    /// <summary>
    /// Loaded from PlayerPrefs in Awake, where a missing key counts as true.
    /// </summary>
    private bool isTutorial = true;
    private string currentView;
    private bool newGame;
    private Canvas canvas;
    private RectTransform canvasRect;
    private float canvasSizeDeltaX;
    private float canvasSizeDeltaY;

    public RectTransform playerButtonTransform;
    public RectTransform battleButtonTransform;
    public RectTransform shopButtonTransform;
    public RectTransform magicShopButtonTransform;
    public RectTransform trainerButtonTransform;
    public Transform playerBubbleTransform;
    public Transform battleBubbleTransform;
    public Transform shopBubbleTransform;
    public Transform magicBubbleTransform;
    public Transform trainerBubbleTransform;
    public GameObject greetingBubbleShop;
    public GameObject greetingBubbleMagicShop;
    private bool IsFollowing { get; set; }
    private void adjustButtons()
    {
        placeButton(playerButtonTransform, playerBubbleTransform);
        placeButton(battleButtonTransform, battleBubbleTransform);
        placeButton(shopButtonTransform, shopBubbleTransform);
        placeButton(magicShopButtonTransform, magicBubbleTransform);
        placeButton(trainerButtonTransform, trainerBubbleTransform);
    }
    /// <summary>
    /// Maps the object's viewport position (0 to 1 on each axis) to canvas units measured from the
    /// canvas centre. Example: on a 1920x1080 canvas, viewport (0.75, 0.5) gives (1440 − 960, 540 −
    /// 540) = (480, 0). The canvas size comes from Awake, which reads it only in the palace and
    /// only when playerScript is set.
    /// </summary>
    private void placeButton(RectTransform UI_button, Transform gameObjectTransform)
    {
        Vector2 ViewportPosition = camera.WorldToViewportPoint(gameObjectTransform.position);
        Vector2 ScreenPosition = new Vector2(
            (ViewportPosition.x * canvasSizeDeltaX) - (canvasSizeDeltaX * 0.5f),
            (ViewportPosition.y * canvasSizeDeltaY) - (canvasSizeDeltaY * 0.5f));
        
        UI_button.anchoredPosition = ScreenPosition;
    }
    public float getScaleFactor()
    {
        return canvas.scaleFactor;
    }
    /// <summary>
    /// Reference aspect ratios and zoom values: high is the squarest screen and wide the widest;
    /// high_zoom only seeds the multiplier before it is replaced.
    /// </summary>
    private const float high_ratio = 4f/3f, high_zoom = 0f;
    private const float wide_ratio = 2.1653333f, wide_zoom = 0.85f;
    /// <summary>
    /// Copies the controller of public_3_animator onto public_2_animator so both play the same
    /// animations; it does nothing unless both are assigned.
    /// </summary>
    public void switchPublic()
    {
        Debug.Log("SWITCH PUBLIC!!");
        if(public_2_animator != null && public_3_animator != null)
        {
            public_2_animator.runtimeAnimatorController = public_3_animator.runtimeAnimatorController;
        }
    }
    /// <summary>
    /// The order matters. camera is fetched before setScreenMultiplier because the ratio comes from
    /// its pixel size. initialPosition and the background starts are recorded before any move, so
    /// parallax offsets are measured from here. setPosition runs before position, so moveTo sees
    /// the view that setPosition chose.
    /// </summary>
    void Awake()
    {
        transform = GetComponent<Transform>();
        camera = transform.GetComponent<Camera>();

        setScreenMultiplier();
        
        // A PlayerPrefs default of 1 means a fresh install starts in the tutorial and as a new
        // game; save writes the same 1/0 encoding back.
        isTutorial = PlayerPrefs.GetInt("isTutorial", 1) == 0 ? false:true;
        audioSource = this.GetComponent<Transform>().GetComponent<AudioSource>();
        newGame = PlayerPrefs.GetInt("firstTime", 1) == 0 ? false : true;
        if(dayDisplay != null)
        {
            if (!newGame)
            {
                dayDisplay.GetComponent<Transform>().GetComponent<DayDisplay>().setFirstGame(false);
            }
        }        
        // The canvas size is read once, here, and only in the palace; placeButton relies on it.
        if(playerScript != null && isPalace)
        {
            canvas = playerScript.gameStatus.Canvas.GetComponent<Canvas>();
            canvasRect = canvas.GetComponent<Transform>().GetComponent<RectTransform>();
            canvasSizeDeltaX = canvasRect.sizeDelta.x;
            canvasSizeDeltaY = canvasRect.sizeDelta.y;
        }
        
        initialPosition = transform.position;
        initializeBackgroundPostion();

        _min = Bounds.bounds.min;
        _max = Bounds.bounds.max;

        IsFollowing = true;
        initialCameraSize = camera.orthographicSize;
        // setPosition jumps straight to the intro or player spot without easing, and on a new game
        // it clears and saves the first-time flag.
        if(dayDisplay != null)
        {
            setPosition();
        }
        position();
    }
    /// <summary>
    /// The closest ratio index is found among four ratios; outside the palace it is found again
    /// among five, so a very wide screen gets the wide zoom (index 4). Example: a 1920x1080 screen
    /// gives 1.777, closest to 16/9 at index 1, so the orthographic size becomes 0.9.
    /// </summary>
    private void setScreenMultiplier()
    {
        float idealRatio = (float)16 / 9;
        float[] ratios = { high_ratio, idealRatio, 1.6f, 1.5f };

        // The integer pixel sizes are cast so the division keeps its fraction.
        screenRatio = (float)camera.pixelWidth / camera.pixelHeight;
        float[] zoomValues;
        float multiplier = high_zoom;
        int index = getClosestValueFromArrayIndex(screenRatio, ratios);
        
        if(!isPalace)
        {
            ratios = new float[] { high_ratio, idealRatio, 1.6f, 1.5f, wide_ratio };
            index = getClosestValueFromArrayIndex(screenRatio, ratios);
            zoomValues = new float[] { 1.1f, 0.9f, 0.9f, 1.1f, wide_zoom };
            multiplier = zoomValues[index];
            Debug.Log("CAMERA SIZE :" + camera.orthographicSize);
            screenMultiplier = multiplier;
        }
        else
        {
            // In the palace the multiplier grows as the screen gets narrower than 16:9. A 4:3
            // screen picks index 0 and gives 1.7778 / 1.3333 ≈ 1.33, so every palace zoom is a
            // third larger. A very wide screen has no wide entry here, falls to 16:9 and gets 1.0.
            multiplier = ratios[index];
            screenMultiplier = idealRatio / multiplier;
        }
        
    }
    private float screenRatio;
    /// <summary>
    /// Static, so getCamera returns the camera of whichever instance ran Awake last.
    /// </summary>
    private static Camera camera;
    void Start()
    {
        if(!isPalace)
        {
            // Outside the palace the multiplier becomes the orthographic size directly and
            // replaces the size set in the editor.
            camera.orthographicSize = screenMultiplier;
        }
        adjustCanvasMatchIPhoneX();
    }
    /// <summary>
    /// Changes the match setting of the MainCanvas-tagged canvas only when the measured ratio
    /// equals wide_ratio exactly: the palace gets 0.7 and other scenes get 0.6.
    /// </summary>
    private void adjustCanvasMatchIPhoneX()
    {
        if(screenRatio == wide_ratio)
        {
            UnityEngine.UI.CanvasScaler canvasScaler = GameObject.FindWithTag("MainCanvas").GetComponent<UnityEngine.UI.CanvasScaler>();
            if (isPalace)
            {
                canvasScaler.matchWidthOrHeight = 0.7f;
            }
            else
            {
                canvasScaler.matchWidthOrHeight = 0.6f;
            }
            
        }
    }

    public Canvas getCanvas()
    {
        return canvas;
    }

    /// <summary>
    /// Only the palace positions itself at startup, using the view chosen by setPosition if there
    /// is one and initial otherwise; while the tutorial is still pending, moveTo("initial") starts
    /// the tutorial instead of moving.
    /// </summary>
    private void position()
    {
        if (isPalace)
        {
            if (currentView != null)
            {
                moveTo(currentView);
            }
            else
            {
                moveTo("initial");
            }
            
        }
    }

    /// <summary>
    /// Persists both flags as 1/0 so the next Awake reads back the current state.
    /// </summary>
    public void save()
    {
        
        PlayerPrefs.SetInt("firstTime", newGame?1:0);
        PlayerPrefs.SetInt("isTutorial", isTutorial? 1 :0);
    }
    public void initializeBackgroundPostion()
    {
        
        if(background1 != null)
        {
            backgroundInitialPosition[0] = background1.position;
        }
        if(background2 != null)
        {
            backgroundInitialPosition[1] = background2.position;
        }
        if(background3 != null)
        {
            backgroundInitialPosition[2] = background3.position;
        }
        if(background4 != null)
        {
            backgroundInitialPosition[3] = background4.position;
        }
    }
    /// <summary>
    /// Each layer is offset from its start by the camera's displacement since Awake times its
    /// speed. For example, a camera moved 2 right with bgSpeed1 0.5 shifts background1 by 1.
    /// background4 is updated before the clamp, so it alone follows the full upward movement;
    /// layers 1 to 3 rise by at most 0.1 times their speed, and downward movement is not clamped.
    /// </summary>
    private void updateParallax()
    {
        var deltaX = transform.position.x - initialPosition.x;
        var deltaY = transform.position.y - initialPosition.y;
        if(background4 != null)
        {
            background4.position = new Vector2(backgroundInitialPosition[3].x + (deltaX * bgSpeed4), backgroundInitialPosition[3].y + (deltaY * bgSpeed4));
        }
        
        if(deltaY > 0.1f)
        {
            deltaY = 0.1f;
        }
        if(background1 != null)
        {
            background1.position = new Vector2(backgroundInitialPosition[0].x + (deltaX * bgSpeed1), backgroundInitialPosition[0].y + (deltaY * bgSpeed1));
        }
        if(background2 != null)
        {
            background2.position = new Vector2(backgroundInitialPosition[1].x + (deltaX * bgSpeed2), backgroundInitialPosition[1].y + (deltaY * bgSpeed2));
        }
        if(background3 != null)
        {
            background3.position = new Vector2(backgroundInitialPosition[2].x + (deltaX * bgSpeed3), backgroundInitialPosition[2].y + (deltaY * bgSpeed3));
        }
        
    }
    /// <summary>
    /// The shake oscillates around the position saved here, so the camera ends near it; starting
    /// another shake restarts the 0.5 s timer.
    /// </summary>
    public void horizontalShake()
    {
        shakeID = 1;
        shakeTimeStarted = 0;
        savedPosition = transform.position;
        shakeTime = 0.5f;
    }
    public void verticalShake()
    {
        shakeID = 2;
        shakeTimeStarted = 0;
        savedPosition = transform.position;
        shakeTime = 0.5f;
    }
    public void update(float deltaTime)
    {
        if(shakeID != 0)
        {
            shakeTimeStarted += deltaTime;
            float diffTime = shakeTimeStarted;
            // Ending sets shakeID to 0 before the switch, so the final frame falls through to
            // normal following instead of applying one last offset.
            if(diffTime > shakeTime)
            {
                shakeID = 0;
            }
            switch(shakeID)
            {
                case 1:
                    // The offset is 0.1·cos(20t)·(1 − t/0.5) and fades to zero; at t = 0.25 it is
                    // 0.1·cos(5)·0.5 ≈ 0.014.
                    transform.position = new Vector2(savedPosition.x + (0.1f*Mathf.Cos(diffTime*20)*(1-diffTime/shakeTime)),
                        savedPosition.y);
                    updateParallax();
                    // Returning skips following and travel while the shake runs.
                    return;
    
                case 2:
                    transform.position = new Vector2(savedPosition.x, 
                        savedPosition.y + (0.1f*Mathf.Cos(diffTime*20) * (1-diffTime/shakeTime)));
                    updateParallax();
                    return;
            }
        }
        if (!isPalace) {
            if (!gameIsWon) {
                 
                if(playerScript.isMoving())
                {
                    // Lerp by 0.05 covers 5% of the remaining gap per call, so the pace depends on
                    // how often update runs, not on deltaTime.
                    transform.position = Vector3.Lerp (transform.position, Player.position,0.05f);
                    // zoomOnMove pairs the two branches: the size is multiplied by 0.9 once when
                    // movement starts and divided by 0.9 once when it stops, for example 0.9 →
                    // 0.81 → 0.9.
                    if(zoomOnMove)
                    {
                        camera.orthographicSize = camera.orthographicSize*0.9f;
                        zoomOnMove = false;
                    }
                    
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, initialPosition, 0.05f);
                    if(!zoomOnMove)
                    {
                        camera.orthographicSize = camera.orthographicSize/0.9f;
                        zoomOnMove = true;
                    }
                }
                
                if (IsFollowing) {
                    // Past _max.x nothing happens; below _min.x the camera jumps onto the player,
                    // overriding the easing above.
                    if (Player.position.x > _max.x) {
                    } else if (Player.position.x < _min.x) {
                        transform.position = Player.position;
                    }

                }
            } else if (isFollowing) {
                transform.position = Player.parent.position;
                camera.orthographicSize = 0.5f;
                isFollowing = false;
            }
            updateParallax();
        } else { //Palace Controller
            // Eases toward currentPosition by speed on each call. The new zoomSize is applied in
            // one step at the start, not eased, and travel stops once the camera is within 0.01
            // units.
            if (moving) {
                transform.position = Vector3.Lerp(transform.position, currentPosition, speed);
                if (zoom) {
                    camera.orthographicSize = zoomSize;
                    zoom = false;
                }

                if (Vector2.Distance(transform.position, currentPosition) <= 0.01f) {
                    moving = false;
                }
                updateParallax();
            }
            // The buttons are re-placed on every call, even when idle.
            adjustButtons();

        }
    }
    public bool zoomOnMove = true;
    /// <summary>
    /// Loads the clip by name from Resources/Audio into the single AudioSource, so a new sound cuts
    /// off any sound already playing; nothing plays when Option.soundOn is false.
    /// </summary>
    private void playSound(string soundName, float volume, Vector3 location)
    {
        if (!Option.soundOn)
        {
            return;
        }
        
        
        audioSource.clip = (AudioClip) Resources.Load("Audio/" + soundName);
        
        
        audioSource.volume = volume;
        audioSource.Play ();
    }

    private void setPosition()
    {
        
        if (newGame)
        {
            currentView = "intro";
            currentPosition = introTransform.position;
            newGame = false;
            save();
        }
        else 
        {
           
            currentView = "initial";
            currentPosition = playerTransform.position;
        }

        // The size is set instantly and scaled by screenMultiplier, matching the scaling that
        // moveTo applies.
        camera.orthographicSize = zoomSize*screenMultiplier;
        transform.position = currentPosition;
    }

    /// <summary>
    /// Ignores an empty or null name; otherwise it plays the named sound at volume 0.25.
    /// </summary>
    public void click(string sound)
    {
        if (sound == string.Empty || sound == null)
        {
            return;
        }
        playSound(sound, 0.25f, currentPosition);
    }
    public static Camera getCamera()
    {
        return camera;
    }
    /// <summary>
    /// Records the view name first so position() can restore it; each known view sets a target, a
    /// zoom size and the moving and zoom flags that update consumes.
    /// </summary>
    public void moveTo(string str)
    {
        currentView = str;
        
        // While the tutorial is pending, the first request for initial fires tutorialButton
        // instead, clears and saves the flag, and leaves the camera where it is.
        if(isTutorial && str == "initial")
        {
            
            tutorialButton.onClick.Invoke();
            isTutorial = false;
            save();
            return;
        }
        switch (str)
        {
            case "shop":
                currentPosition = shopTransform.position;
                moving = true;
                zoom = true;
                zoomSize = 0.6f;
                playSound("door", 0.15f, currentPosition);
                if(greetingBubbleShop != null)
                {
                    greetingBubbleShop.SetActive(true);
                }
                break;
            case "magic":
                currentPosition = magicTransform.position;
                moving = true;
                zoom = true;
                zoomSize = 0.6f;
                playSound("door", 0.15f, currentPosition);
                if(greetingBubbleMagicShop != null)
                {
                    greetingBubbleMagicShop.SetActive(true);
                }
                break;
            case "master":
                currentPosition = masterTransform.position;
                moving = true;
                zoom = true;
                zoomSize = 0.4f;
                playSound("miss", 0.25f, currentPosition);
                break;
            case "trainer":
                currentPosition = trainerTransform.position;
                moving = true;
                zoom = true;
                zoomSize = 0.5f;
                break;
            case "player":
                currentPosition = playerTransform.position;
                moving = true;
                zoom = true;
                zoomSize = 0.5f;
                playSound("miss", 0.25f, currentPosition);
                break;
            case "initial":
                currentPosition = playerTransform.position;
                moving = true;
                zoom = true;
                zoomSize = 1f;
                if (speed == 0.05f)
                {
                    playSound("miss", 0.1f, currentPosition);
                }
                break;
            case "intro":
                currentPosition = introTransform.position;
                moving = true;
                zoom = true;
                zoomSize = 0.9f;
                break;
            case "palace":
                currentPosition = palaceZoomTransform.position;
                moving = true;
                zoom = true;
                zoomSize = 0.8f;
                break;
            default:
               
                break;
        }
        // The scaling happens after the switch; for example, the shop's 0.6 on a 4:3 palace screen
        // becomes 0.6 × 1.33 ≈ 0.8.
        zoomSize *= screenMultiplier;
        if (newGame)
        {
            speed = 0.05f;
            newGame = false;
        }


        zoomTimeStarted = Time.time;
    }

    public float getScreenMultiplier()
    {
        return screenMultiplier;
    }

    /// <summary>
    /// The follow target is the first child of the given object, while the Player script is taken
    /// from the object itself.
    /// </summary>
    public void setPlayer(GameObject Player)
    {
        this.Player = Player.GetComponent<Transform>().GetChild(0);
        playerScript = Player.GetComponent<Player>();
    }
    public void gameWon()
    {
        gameIsWon = true;
    }
    

    /// <summary>
    /// Undoes makeNight: it whitens the sprites, reactivates objectsToHide and restores the sun
    /// sprite saved by makeNight, but only when spritesToColor is non-empty; the background colour
    /// is always set.
    /// </summary>
    public void makeDay() {
        
        if (spritesToColor != null && spritesToColor.Length > 0) {
            for (int i = 0; i < spritesToColor.Length; i++) {
                spritesToColor[i].color = new Color(1f, 1f, 1f, 1f);
            }
            for (int i = 0; i < objectsToHide.Length; i++) {
                objectsToHide[i].SetActive(true);
            }

            if(initialSunSprite != null)
            {
                sunSprite.sprite = initialSunSprite;
            }
        }
        GetComponent<Camera>().backgroundColor = new Color(0.5176471f, 1f, 1f, 1f);
    }

    /// <summary>
    /// Deactivates the last two entries of objectsToHide and hides the PublicBubble on each one's
    /// first child.
    /// </summary>
    public void hideCrowd()
    {
        for (int i = 0; i < 2; i++)
        {
            objectsToHide[objectsToHide.Length - 1 - i].SetActive(false);
            objectsToHide[objectsToHide.Length - 1 - i].GetComponent<Transform>().GetChild(0).GetComponent<PublicBubble>().hide();
        }
    }
    /// <summary>
    /// The tint and background colours differ between the Palace scene and other scenes; both paths
    /// store the current sun sprite in initialSunSprite so makeDay can restore it.
    /// </summary>
    public void makeNight() {
        if (playerScript.gameStatus.scene == "Palace")
        {
            if (spritesToColor != null && spritesToColor.Length > 0) {
            for (int i = 0; i < spritesToColor.Length; i++) {
            	spritesToColor[i].color = new Color(0.2509804f, 0.4196079f, 0.6392157f, 1f);
            }
            for (int i = 0; i < objectsToHide.Length; i++) {
                objectsToHide[i].SetActive(false);
            }
            initialSunSprite = sunSprite.sprite;
            sunSprite.sprite = moonSprite;
        }
            GetComponent<Camera>().backgroundColor = new Color(0f, 0.1568628f, 0.2862745f);
        }
            else
            {
                 if (spritesToColor != null && spritesToColor.Length > 0) {
                for (int i = 0; i < spritesToColor.Length; i++) {
                    spritesToColor[i].color = new Color(0.1647059f, 0.5529412f, 1f, 1f);
                }
                for (int i = 0; i < objectsToHide.Length; i++) {
                    objectsToHide[i].SetActive(false);
                }
                initialSunSprite = sunSprite.sprite;
                sunSprite.sprite = moonSprite;
            }
            GetComponent<Camera>().backgroundColor = new Color(0f, 0.09803922f, 0.172549f);
        }
    }

    /// <summary>
    /// Returns the index with the smallest absolute difference; strict less-than keeps the earlier
    /// index on a tie, and an empty array returns 0. Example: 1.7 against {1.333, 1.778, 1.6, 1.5}
    /// gives differences 0.367, 0.078, 0.1 and 0.2, so the result is 1.
    /// </summary>
    private int getClosestValueFromArrayIndex(float value, float[] array)
    {
        
        int count = array.Length;
        float[] closestDiffValues = new float[count];
        float closestDiff = float.MaxValue;
        int closestIndex = 0;
        for(int i = 0; i < count; i++)
        {
            closestDiffValues[i] = System.Math.Abs(value - array[i]);
            if(closestDiffValues[i] < closestDiff)
            {
                closestDiff = closestDiffValues[i];
                closestIndex = i;
            }

        }
        return closestIndex;

    }
}
