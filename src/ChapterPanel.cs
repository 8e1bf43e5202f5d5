/*
 * Shows chapter entries two at a time from the panel's children, with left and right buttons to
 * page through them. Awake counts the chapters from GameStatus.chapterCount and shrinks each child
 * by the camera's screen multiplier. OnEnable jumps to the current chapter, and goLeft, goRight
 * and OnEnable all call refresh, which toggles the children and buttons.
 */
using UnityEngine;

public class ChapterPanel : MonoBehaviour
{
    private GameObject[] chapterObjects;
    public GameStatus gameStatus;
    public GameObject leftButton, rightButton;
    int currentChapter = 0;
    private const int displayAmount = 2;
    int totalPages;
    int childCount;
    int totalChapters;
    public void goLeft()
    {
        // Steps back by one page and clamps at 0; refresh rounds down to the page start, so an odd
        // index still lands on a page boundary.
        currentChapter -= displayAmount;
        if(currentChapter < 0)
        {
            currentChapter = 0;
        }
        refresh();
        GameStatus.playClick();
    }
    public void goRight()
    {
        currentChapter += displayAmount;
        if(currentChapter > totalChapters)
        {
            currentChapter = totalChapters;
        }
        refresh();
        GameStatus.playClick();
    }
    private int someValue;
    void Awake()
    {
        totalChapters = GameStatus.chapterCount.Length;
        // For example, 5 chapters give ceil(2.5) = 3 pages.
        totalPages = (int)System.Math.Ceiling(totalChapters/2f);
        
        childCount = transform.childCount;
        chapterObjects = new GameObject[childCount];
        float screenMultiplier = Camera.main.GetComponent<Transform>().GetComponent<CameraController>().getScreenMultiplier();
        for(int i = 0; i < childCount; i++)
        {
            chapterObjects[i] = transform.GetChild(i).gameObject;
            var tempTransform = chapterObjects[i].GetComponent<Transform>();
            var tempScale = (Vector2)tempTransform.localScale;
            // Divides by the camera's multiplier, so with 1.1 a scale of 1 becomes about 0.91.
            tempTransform.localScale = new Vector2(tempScale.x /screenMultiplier, tempScale.y/screenMultiplier);
        }
        
    }

    void OnEnable()
    {
        // GameStatus chapter ids start at 1, while the children start at 0.
        currentChapter = gameStatus.getChapterId()-1;
        refresh();
        Debug.Log("CURRENT CHAPTER IS :" + currentChapter);
    }
    private void refresh()
    {
        // Page bounds: currentChapter 3 gives lower 2 and upper 4, so children 2 and 3 are shown.
        int lowerLimitValue = (currentChapter/displayAmount) * displayAmount;
        int upperLimitValue = (currentChapter/displayAmount) * displayAmount + displayAmount;
        bool isFirstPage = false;
        bool isLastPage = false;
        // isLastPage drives the right button and isFirstPage the left. On the first page only the
        // right button shows, on the last page (currentChapter at least totalPages·2 − 2, for
        // example 4 of 5 chapters) only the left shows, and both show in between.
        if(lowerLimitValue == 0)
        {
            isLastPage = true;
        }
        else if(currentChapter >= (totalPages * displayAmount)-displayAmount)
        {
            isFirstPage = true;
        }
        else
        {
            isLastPage = isFirstPage = true;
        }
        for(int i = 0; i < childCount; i++ )
        {
            if(i >= lowerLimitValue && i < upperLimitValue)
            {
                // activeSelf is checked first so that SetActive is called only when the state
                // changes.
                if(!chapterObjects[i].activeSelf)
                {
                    chapterObjects[i].SetActive(true);
                }
            }
            else
            {
                if(chapterObjects[i].activeSelf)
                {
                    chapterObjects[i].SetActive(false);
                }
            }
        }
        rightButton.SetActive(isLastPage);
        leftButton.SetActive(isFirstPage);
    }
}
