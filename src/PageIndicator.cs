/*
 * Shows one numbered marker for a shop page, lit or dimmed through its first child, and forwards a
 * tap to the shop with its page id.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageIndicator : MonoBehaviour {

    GameObject childObj;
    Shop shop;
    public int id;
    public bool isOn;
    Text pageNumber;

	/// <summary>
	/// Uses whatever id and isOn hold when Start runs; the label shows id plus one, so page 0 reads
	/// 1.
	/// </summary>
	void Start () {
        childObj = transform.GetChild(0).gameObject;
        pageNumber = childObj.transform.GetChild(0).GetComponent<Text>();
        pageNumber.text = string.Empty + (id + 1);
        // The label ignores raycasts so taps reach the indicator itself.
        pageNumber.raycastTarget = false;
        if(!isOn)
        {
            childObj.SetActive(false);
        }
    }

    public void initiate(Shop shop, int id, bool isOn)
    {
        this.shop = shop;
        this.id = id;
        this.isOn = isOn;
    }

    /// <summary>
    /// activate and deActivate rely on Start having cached childObj.
    /// </summary>
    public void activate()
    {
        isOn = true;
        childObj.SetActive(true);
    }

    public void deActivate()
    {
        isOn = false;
        childObj.SetActive(false);
    }

    public void goToPage()
    {
        shop.goToPage(id);
    }
}
