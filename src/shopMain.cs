/*
 * Main shop menu that opens sub-shops from the shops array. indexShop, indexTab and the con fields
 * hold a pending target: onOpen passes them to that sub-shop's shopManager and slides it in.
 * aeToggleMenu clears them when the shop closes, unless swapIndex is set. toggleSubShop flips
 * subShopIsOpen and the animator's subMenu bool together.
 */
using UnityEngine;

public class shopMain : MonoBehaviour
{
    public enum shopNames
    {
        none = -1,
        avatar,
        currency,
        ammofarm,
        catapult,
    }
    [System.NonSerialized]
    public int indexShop = -1, indexTab = -1, conItemID = -1, swapIndex = -1;
    [System.NonSerialized]
    public categoryNames conCategory = categoryNames.none;

    public menuManager mManager;
    public menu[] shops;
    public Animator anim;
    public hubDummy hDummy;
    public Animator animNotification;
    bool isOpen, subShopIsOpen;

    public void onOpen()
    {
        if (animNotification != null && hDummy != null)
        {
            // The notification stays active while either of the first two unlock counters is above
            // zero.
            animNotification.SetBool("activate", hDummy.unlocks[0] > 0 || hDummy.unlocks[1] > 0);
        }

        // An index of -1 or out of range skips the whole restore, so opening with no pending
        // target leaves the sub-shop closed.
        if (indexShop >= 0 && indexShop < shops.Length)
        {
            if (shops[indexShop] != null)
            {
                shopManager sManager = shops[indexShop].GetComponent<shopManager>();

                if (indexTab != -1)
                {
                    sManager.currentTab = indexTab;
                }               

                if (indexShop != -1)
                {
                    toggleSubShop();
                }
                
                if (conCategory != categoryNames.none)
                {
                    sManager.conCategory = conCategory;
                }
                
                if (conItemID != -1)
                {
                    sManager.conItemID = conItemID;
                }               
            }
        }
    }
    
    public void openShopSub(shopNames _shop, int _indexTab)
    {
        indexTab = _indexTab;
        indexShop = (int)_shop;        
        toggleSubShop();
    }

    public void clickOpenShopSub(int _indexShop)
    {
        if (!subShopIsOpen)
        {
            soundManager.play("sfx_button_click_01");
            indexShop = _indexShop;
            // The main headline is swapped for the sub-shop's own key until extCloseShopSub
            // restores it.
            GetComponent<menu>().refreshHeadline(shops[indexShop].GetComponent<menu>().headlineKey);
            toggleSubShop();
        }
    }

    public void clickCloseShop()
    {
        // Closing is ignored while a sub-shop is shown; the sub-shop has to be left first.
        if (!subShopIsOpen)
        {
            if (hDummy != null && hDummy.shopNotification != null)
            {
                hDummy.shopNotification.SetBool("activate", hDummy.unlocks[0] > 0 || hDummy.unlocks[1] > 0);
            }

            mManager.closeMenu(1);            
        }
    }

    public void extCloseShopSub()
    {
        if (animNotification != null && hDummy != null)
        {
            animNotification.SetBool("activate", hDummy.unlocks[0] > 0 || hDummy.unlocks[1] > 0);
        }

        GetComponent<menu>().refreshHeadline();
        toggleSubShop();
    }

    public void extToggleShopSub(shopNames _shopName, int _indexTab)
    {
        indexShop = (int)_shopName;

        if (_indexTab != -1)
        {
            indexTab = _indexTab;
        }
        mManager.toggleMenu(2, shops[indexShop]);
    }

    public void aeToggleMenu()
    {
        mManager.toggleMenu(2, shops[indexShop]);
        isOpen = !isOpen;
        // isOpen flips on every call, so calls must alternate between open and close. On close the
        // connected item and category are cleared, and the shop and tab too unless swapIndex is
        // set.
        if(!isOpen)
        {
            conItemID = -1;
            conCategory = categoryNames.none;
            if(swapIndex == -1)
            {
                indexTab = -1;
                indexShop = -1;
            }
        }
    }

    void toggleSubShop()
    {
        if (subShopIsOpen)
        {
            soundManager.play("sfx_shop_transition_back");
        }
        else
        {
            soundManager.play("sfx_shop_transition_forward");
        }

        subShopIsOpen = !subShopIsOpen;
        // The bool is flipped from the animator's current value, so it matches subShopIsOpen only
        // while both are changed here alone.
        anim.SetBool("subMenu", !anim.GetBool("subMenu"));
    }
}
