/*
 * Fills a reward panel with a sprite and a text. Stat rewards get an icon and a formatted value,
 * or "---" for zero; any other type maps the value to a numbered bag sprite and its localized
 * message.
 */
using UnityEngine;
using UnityEngine.UI;

public class rewardPanel : MonoBehaviour
{
    [Header("References")]
    public Image image;
    public Text textInfo;
    int stepBags;

    // Use this for initialization
    void Start()
    {
        // Spreads a range of 30 evenly over the bag sprites after the first; for example, four bag
        // sprites give 30 / 3 = 10.
        stepBags = 30 / (spriteManager.getCount(spriteTypes.miscRewardBags) - 1);
    }

    public void extSetType(rewardTypes _type, int _value)
    {
        string text = string.Empty;
        Sprite sprite = null;
        if (_type == rewardTypes.experience || _type == rewardTypes.rank || _type == rewardTypes.currency)
        {
            sprite = spriteManager.returnSprite(spriteTypes.miscRewardIcons, (int)_type + 1);

            if (_value == 0)
            {
                text = "---";
            }
            else
            {
                text = dummyValues.getStringValue(_value);
            }
        }
        else
        {
            int state = 0;
            // Zero or negative values stay at state 0. With a step of 10, a value of 25 gives 25 /
            // 10 + 1 = 3, which picks bag sprite 3 and key "msg_reward_3".
            if (_value > 0)
            {
                state = (_value / stepBags) + 1;
            }

            sprite = spriteManager.returnSprite(spriteTypes.miscRewardBags, state);

            string key = "msg_reward_" + state.ToString();
            text = localization.getLocalizedString(key, key);
        }

        if (image != null)
        {
            image.sprite = sprite;
        }

        if (textInfo != null)
        {
            textInfo.text = text;
        }
    }
}
