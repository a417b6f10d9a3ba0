/*
 * Builds a selectable list of items grouped by category, tracks the selected item, and either
 * applies it to a connected button or sends the player to the shop. onOpen clears the pooled
 * objects, then loadInfos creates one headline object per category and one toggle per shown item,
 * wiring each toggle to onItemChange, and finally selectItem turns one toggle on. onItemChange
 * updates the info field and the confirm button. clickConfirmButton either opens the shop menu on
 * the matching tab or writes the selection back to connectedButton and closes the menu.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class contentManager : MonoBehaviour
{
	public bool autoHighlight;
	/// <summary>
	/// Set in onItemChange and read in clickConfirmButton; true when the selected item cannot be
	/// used and a shop tab is known, which turns the confirm button into a shop link.
	/// </summary>
	private bool jumpToShop;
	/// <summary>
	/// Chooses which item selectItem turns on: the one matching connectedButton, the first with an
	/// owned amount above 0, or the first created; the first two fall back to the first created
	/// item when nothing matches.
	/// </summary>
	public selectionTypeMenu autoSelectMenu;
	public selectionTypeButton autoSelectButton;
	[Header("Prefab References")]
	public objectManager objectManager;
	[Header("Connections")]
	public GameObject targetContainer;
	public itemAmount connectedButton;
	public infoField infoField;
	public UnityEngine.UI.Button confirmButton;	
	public tutorialManager tutManager;
	public menuManager mManager;
	public menu menuShop;
	public itemsButtonRC rcButton;
	
	[NonSerialized] public int spriteValue;
	[NonSerialized] public itemAmount selectedItem;
	public categoryValues[] categories;
	private toggleButton firstButton;

	/// <summary>
	/// Shop tab and shop name for the shop jump; -1 and none mean unset. loadInfos fills each from
	/// the first category that provides a value, and cleanUp does not reset them, so they keep
	/// their values across openings.
	/// </summary>
	private int tShop = -1;
	private shopMain.shopNames nShop = shopMain.shopNames.none;

	public enum selectionTypeMenu
	{
		first,
		connectedButton,
		amount
	}

	public enum selectionTypeButton
	{
		first,
		amount
	}

	[Serializable]
	public class categoryValues
	{
		string name;
		public bool allowSwitchOff = false;
		public bool showAll = true;
		public categoryNames category;
		[NonSerialized] public categories categoryObject;
		public shopMain.shopNames shopName = shopMain.shopNames.none;
		public int shopTab = -1;
		[NonSerialized] public itemAmount firstItem;
	}

	public void onOpen()
	{
		cleanUp();	
		loadInfos();
		selectItem();
	}
	
	public void onClose()
	{
		cleanUp();
		// Lets the connected button run its own auto selection after the menu closes.
		if (connectedButton != null)
		{
			connectedButton.autoSelect();
		}
	}

	public void onItemChange(itemAmount _item, bool _toggleOn)
	{	
		selectedItem = _item;
		// The info field only follows toggle events with value true, while selectedItem is
		// assigned for every event.
		if (infoField != null && _toggleOn)
		{
			infoField.updateInfo (_item.category, _item.itemID,false);
		}
		if (confirmButton != null)
		{
			// During the intro tutorial the tutorial manager decides whether the item may be
			// confirmed; when it may, every item toggle is made non-interactable so the choice
			// cannot be changed.
			if (tutManager!=null&&tutManager.enabled)//introtutorial
			{
				bool isFirst = tutManager.getUsePermissionTutorial(_item.itemID);
				confirmButton.interactable = isFirst;
				if (isFirst)
				{
					for (int i = 0; i < objectManager.getNumberObjects(objectManager.objectNames.amount); i++) 
					{
						objectManager.getObject(objectManager.objectNames.amount,i).GetComponent<UnityEngine.UI.Toggle>().interactable = false;
					}
				}
			}
			else
			{
				// A use permission of 0 means the item can be used. Example: any other value while
				// tShop is 2 sets jumpToShop and enables the button with the shop label, buy icon
				// and green color; with tShop -1 the button is disabled instead.
				bool usePermission = dummyValues.getUsePermission (_item.category, _item.itemID) == 0;
				jumpToShop = !usePermission && !(tShop == -1);
				if (jumpToShop)
				{
					confirmButton.interactable = true;
					rcButton.changeText ("btn_shop");
					rcButton.changeIcon (buttonSymbols.buy);
					rcButton.changeColor (buttonColors.green);
				}
				else
				{
					confirmButton.interactable = usePermission;
					rcButton.changeText ("btn_use");
					rcButton.changeIcon (buttonSymbols.confirm);
					rcButton.changeColor (buttonColors.black);
				}
			}
			
		}
	}

	public void clickConfirmButton()
	{
		// Passes the tab, shop and selected item to shopMain before opening it, so the shop can
		// show that item.
		if (jumpToShop)
		{
			var nav = menuShop.GetComponent<shopMain>();
			nav.indexTab = tShop;
			nav.indexShop = (int)nShop;
			nav.conCategory = selectedItem.category;
			nav.conItemID = selectedItem.itemID;
			mManager.openMenu (1,menuShop);
		}
		else
		{
			// Writes the selection to the connected button before this menu closes.
			changeButtonIcon (selectedItem);
			mManager.closeMenu (GetComponent<menu>());	
		}
	}

	public void clickCloseButton()
	{
		mManager.closeMenu (GetComponent<menu>());	
	}

	private void changeButtonIcon(itemAmount _item)
	{
		if (connectedButton != null)
		{
			connectedButton.changeItem (_item.category, _item.itemID); 
			connectedButton.refresh ();
		}
	}

	/// <summary>
	/// Needs loadInfos to have created the toggles first. Setting isOn fires the listener, so
	/// onItemChange updates the info field and confirm button for the chosen item.
	/// </summary>
	public void selectItem()
	{
		selectedItem = null;
		if (autoSelectMenu == selectionTypeMenu.connectedButton)
		{
			selectedItem = returnItemByButton ();
		}
		else if (autoSelectMenu == selectionTypeMenu.amount)
		{
			selectedItem = returnItemByAmount ();
		}
		if (selectedItem == null || autoSelectMenu == selectionTypeMenu.first)
		{
			selectedItem = returnFirstItem ();
		}

		//Use the event listener to select this first item
		selectedItem.GetComponent<toggleButton>().isOn = true;
	}

	private void loadInfos()
	{
		//iterate over all categories displayed in this instance
		float sizeY = 0.0f;
		// For each configured category this picks up shop data, creates a headline object and the
		// item toggles, and adds the category's height to sizeY.
		for (int c = 0; c < categories.Length; c++)
		{
			//assign shop information if not already set on the instance
			if (tShop == -1)
			{
				tShop = categories[c].shopTab;
			}
			if (nShop == shopMain.shopNames.none)
			{	
				nShop = categories[c].shopName;
			}

			//create headline in object manager and set it to the categories container
			var container = targetContainer.GetComponent<UnityEngine.UI.ToggleGroup>();
			var cat = categories[c].category;
			if (container != null)
				container.allowSwitchOff = categories[c].allowSwitchOff;
			
			categories[c].categoryObject = objectManager.returnObject(objectManager.objectNames.amountCategories, targetContainer.transform).GetComponent<categories>();
			string headline = string.Empty;
			// Headlines are shown only when there is more than one category; a single category
			// gets an empty string, which hides its headline.
			headline = categories.Length>1 ? localization.getLocalizedString(dummyValues.getLocaKey(cat), dummyValues.getLocaKey(cat)) : string.Empty;

			categories[c].categoryObject.changeHeadline(headline);

			//iterate over all items in this category
			int sizeAmount = 0, shownItems = 0;
			for(int i = 0; i < dummyValues.getValue(cat, dummyValues.categoryData.numberItems); i ++)
			{
				// With showAll every item is listed; otherwise only items with an owned amount
				// above 0 are created.
				if (categories[c].showAll || dummyValues.getValue(cat,i,dummyValues.itemData.amount)>0)
				{
					//create object in object manager, add it to the container and set its item
					var item = objectManager.returnObject(objectManager.objectNames.amount, categories[c].categoryObject.groupItems.transform).GetComponent<itemAmount>();
					item.changeItem(cat, i);
					shownItems++;

					//assign toggle group        
					var toggle = item.GetComponent<toggleButton>();
					toggle.group = container == null ? categories[c].categoryObject.groupItems : container; 

					// The lambda captures the item variable declared inside this iteration, so
					// each toggle reports its own item.
					toggle.onValueChanged.AddListener((bool value) => 
					{ 
						onItemChange(item, value); 
					});

					//assign first item to instance, used for panels without connected button
					if(c == 0 && i == 0)
					{
						categories[c].firstItem = item;
					}
				}
				
				// Counts rows of three cells: sizeAmount grows once shownItems passes a multiple
				// of three. Example: 7 shown items move it to 1 at item 1, 2 at item 4 and 3 at
				// item 7.
				if (shownItems > sizeAmount * 3) 
				{	
					sizeAmount += 1;
				}
				
			}
			//instance resizing
			sizeY += sizeAmount*categories[c].categoryObject.layoutGroup.cellSize.y + (sizeAmount-1)*categories[c].categoryObject.layoutGroup.spacing.y;
		}
		// Sets the container height to the summed category heights and keeps its width. Example: 3
		// rows with cell height 100 and spacing 10 give 3*100 + 2*10 = 320.
		var rect = targetContainer.GetComponent<UnityEngine.RectTransform>();
		var size = rect.sizeDelta;
		size.y = sizeY;
		rect.sizeDelta = size;
	}

	/// <summary>
	/// Finds the created item whose category and ID match connectedButton; null when there is no
	/// connected button or no match.
	/// </summary>
	private itemAmount returnItemByButton()
	{
		if (connectedButton != null)
		{
			for (int i = 0; i < objectManager.getNumberObjects(objectManager.objectNames.amount) ; i++) 
			{
				itemAmount item = objectManager.getObject(objectManager.objectNames.amount, i).GetComponent<itemAmount>();
				if (item.category == connectedButton.category && item.itemID== connectedButton.itemID)
				{
					return item;
				}
			}
		}
		return null;
	}

	private itemAmount returnItemByAmount()
	{
		//Return the first item within the object manager which correlates to the given parameters
		for (int i = 0; i < objectManager.getNumberObjects(objectManager.objectNames.amount) ; i ++) 
		{
			itemAmount item = objectManager.getObject(objectManager.objectNames.amount, i).GetComponent<itemAmount>();
			if(dummyValues.getValue(item.category, item.itemID, dummyValues.itemData.amount) > 0)
			{
				return item;
			}
		}
		return null;
		
	}

	/// <summary>
	/// Returns the object at index 0, or null when the manager holds none.
	/// </summary>
	private itemAmount returnFirstItem()
	{
		//Return the first item within the object manager		
		for (int i = 0; i < objectManager.getNumberObjects(objectManager.objectNames.amount) ; i ++) 
		{
			itemAmount item = objectManager.getObject(objectManager.objectNames.amount, i).GetComponent<itemAmount>();
			if (i == 0)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Resets the item and headline pools in objectManager, both before rebuilding in onOpen and
	/// when closing.
	/// </summary>
	private void cleanUp()
	{
		objectManager.resetObjects(objectManager.objectNames.amount);
		objectManager.resetObjects(objectManager.objectNames.amountCategories);
	}
}
