/*
 * Sets up one reused reward tile for an amount, an item kind and a quest tier. It picks the
 * background sprite and animator trigger by kind, shows the amount only when it is above one, and
 * passes the tier to the animator as rarity.
 */
using UnityEngine;
using UnityEngine.UI;

public class rewardItem : MonoBehaviour
{
    public enum itemTypes
    {
        xp,
        currency,
        item
    }
    public itemTypes itemType;
    public questTypes questType;

    [Header("Connections")]
    public Image itemIcon;
    public Image itemBackground;
    public Text itemAmount;
    public Animator animItem;

    public void refreshItem(int _amount, itemTypes _itemType, questTypes _questType)
    {
        refreshItem(null, _amount, _itemType, _questType);
    }

    public void refreshItem(Sprite _sprite, int _amount, itemTypes _itemType, questTypes _questType)
    {
        itemType = _itemType;
        questType = _questType;
        // Tiles are reused, so all three triggers are cleared first; a trigger left set by an
        // earlier fill would otherwise fire along with the new one.
        animItem.ResetTrigger("XP");
        animItem.ResetTrigger("HC");
        animItem.ResetTrigger("Item");

        itemIcon.enabled = _itemType == itemTypes.item;
        itemAmount.enabled = _amount > 1;

        itemAmount.text = _amount.ToString();

        if (_itemType == itemTypes.xp)
        {
            itemBackground.sprite = spriteManager.returnSprite(spriteTypes.miscRewardIcons, 1); // xp Icon
            animItem.SetTrigger("XP");
        }
        else if (_itemType == itemTypes.currency)
        {
            itemBackground.sprite = spriteManager.returnSprite(spriteTypes.miscRewardIcons, 4); // heavy currency Icon
            animItem.SetTrigger("HC");
        }
        else if (_sprite != null)
        {
            // Reached only for the item kind with a non-null sprite; an item filled through the
            // amount-only overload keeps its old background and gets no trigger.
            itemIcon.sprite = _sprite;
            itemBackground.sprite = spriteManager.returnSprite(spriteTypes.miscRewardBags, 1); // reward Bag
            animItem.SetTrigger("Item");
        }

        // Rarity is the quest type's integer value plus one, so value 0 becomes 1.
        animItem.SetInteger("rarity", ((int)_questType + 1));
    }
}
