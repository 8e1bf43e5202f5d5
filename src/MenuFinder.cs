/*
 * Picks and shows the button panel for the item description view, then tears that view down.
 * openItemDescription resolves the panel through getButtonPanel and keeps it in buttonPanel for
 * the close methods. getButtonPanel checks sellID first, then location 1 or 2, then the item kind
 * string. setInventory, setShopSelling and setMagicShopSelling set sellID and tell Inventory which
 * items to reveal or hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuFinder : MonoBehaviour
{
    public GameObject descriptionPanel;
    public GameObject InventoryBackButtonParent;
    public Transform EquipmentPanel;
    public Transform InventorySlotPanel;
    public Transform itemDescriptionSlot;
    public Transform itemDescription;
    public Transform itemTitle;
    public Transform buttonPanelEquip;
    public Transform buttonPanelUnequip;
    public Transform buttonPanelThrowable;
    public Transform buttonPanelPotion;
    public Transform buttonPanelFood;
    public Transform buttonPanelScroll;
    public Transform buttonPanelBook;
    public Transform buttonPanelNothing;
    public Transform buttonPanelSell;
    public Transform buttonPanelBuy;
    private Transform buttonPanel;
    public Inventory inv;
    public bool isPalace;

    /// <summary>
    /// Locations 1 and 2 force the buy panel; location 3 gives scroll, book and usable items the
    /// empty panel.
    /// </summary>
    public int location;
    /// <summary>
    /// Any nonzero value forces the sell panel; setInventory sets 0, the shop 1 and the magic shop
    /// 2.
    /// </summary>
    public int sellID;

    /// <summary>
    /// Returns the chosen panel so the caller can set up its buttons.
    /// </summary>
    public Transform openItemDescription(string buttonPanelString)
    {
        getButtonPanel(buttonPanelString);
        descriptionPanel.gameObject.SetActive(true);
        buttonPanel.gameObject.SetActive(true);
        if (InventoryBackButtonParent != null)
        {
            InventoryBackButtonParent.SetActive(false);
        }
        return buttonPanel;
    }

    public void closeItemDescription()
    {
        // Hands the held item back to the inventory before the view is hidden.
        inv.dropItem();
        descriptionPanel.gameObject.SetActive(false);
        if (InventoryBackButtonParent != null)
        {
            InventoryBackButtonParent.SetActive(true);
        }
        // buttonPanel is null if no description has been opened yet.
        if (buttonPanel != null)
        {
            buttonPanel.gameObject.SetActive(false);
        }
        // GetChild throws on a transform with no children; only the first child is destroyed.
        if (itemDescriptionSlot.childCount != 0)
        {
            if (itemDescriptionSlot.GetChild(0) != null)
            {
                Destroy(itemDescriptionSlot.GetChild(0).gameObject);
            }
        }
    }

    public void setLocation(int i)
    {
        location = i;
    }



    /// <summary>
    /// Order sets precedence: sellID 1 with "equip" gives the sell panel, and location 2 with
    /// "potion" gives the buy panel.
    /// </summary>
    private void getButtonPanel(string buttonPanelString)
    {
        if (sellID != 0)
        {
            buttonPanel = buttonPanelSell;
            return;
        }
        if (location == 1 || location == 2)
        {
            buttonPanel = buttonPanelBuy;
            return;
        }
        switch (buttonPanelString)
        {
            case "equip":
                buttonPanel = buttonPanelEquip;
                break;
            case "unequip":
                buttonPanel = buttonPanelUnequip;
                break;
            case "potion":
                buttonPanel = buttonPanelPotion;
                // Potions and usable items share one panel; its child at index 1 is shown for
                // potions and hidden for usables, so the panel is set each time.
                buttonPanel.GetComponent<Transform>().GetChild(1).gameObject.SetActive(true);
                break;
            case "scroll":
                if (location == 3)
                {
                    buttonPanel = buttonPanelNothing;
                }
                else
                {
                    buttonPanel = buttonPanelScroll;
                }
                break;
            case "book":
                if (location == 3)
                {
                    buttonPanel = buttonPanelNothing;
                }
                else
                {
                    buttonPanel = buttonPanelBook;
                }
                break;
            case "food":
                buttonPanel = buttonPanelFood;
                break;
            case "usable":
                if (location == 3)
                {
                    buttonPanel = buttonPanelNothing;
                }
                else
                {
                    buttonPanel = buttonPanelPotion;
                    buttonPanel.GetComponent<Transform>().GetChild(1).gameObject.SetActive(false);
                }
                break;
            case "sell":
                buttonPanel = buttonPanelSell;
                break;
            case "buy":
                buttonPanel = buttonPanelBuy;
                break;
            case "misc":
                buttonPanel = buttonPanelNothing;
                break;
            default:
                // Any kind not listed above, including an unknown string, gets the throwable
                // panel.
                buttonPanel = buttonPanelThrowable;
                break;
        }
    }

    /// <summary>
    /// Presses the back button (the first child's Button) through code, then hides the panel;
    /// buttonPanel must already have been set by openItemDescription.
    /// </summary>
    public void closeDescription()
    {
        if (InventoryBackButtonParent != null)
        {
            InventoryBackButtonParent.GetComponent<Transform>().GetChild(0).GetComponent<Button>().onClick.Invoke();
        }
        buttonPanel.gameObject.SetActive(false);
    }//close

    /// <summary>
    /// Back to normal inventory mode: shows every item and plays the equip sound through the
    /// player.
    /// </summary>
    public void setInventory(){
		sellID = 0;
		inv.revealAllItems();

        inv.gameStatus.getPlayer().playSound("equip");
    }

	public void setShopSelling(){
		sellID = 1;
		inv.hideItems("magic");
	}

	public void setMagicShopSelling(){
		sellID = 2;
		inv.hideItems("shop");
	}


}
