/*
 * Runs the quest reward sequence. refreshRewards stores the reward list and quest type, places the
 * icon at startPosition and hands it to its flyFromUItoUI component. animationFinisherPoof then
 * plays the chest cutscene for quest types 1 and 2, or spawns pooled reward tiles directly; a
 * click during the cutscene skips straight to the tiles. Update lays the tiles out in a ring until
 * the next click, then pulls them into the centre, resets the pool, chest and icon, and refreshes
 * the top bar. finishReward makes the next Update report to the quest manager and close the menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class rewardScreen : MonoBehaviour
{
    [NonSerialized]
    public questPanel questPanel;
    [Header("References")]
    public GameObject prefabImage;
    [Header("Connections")]
    public Image iconImage;
    public GameObject icon;
    public objectManager objManager;
    public questManager qManager;
    public Animator animChest;
    public Camera animationCamera;
    /// <summary>
    /// Holds experience amount, currency amount, item category and item id, in that order;
    /// startArrangeObjects reads it with this layout, which fits a four-entry list.
    /// </summary>
    List<int> rewards = new List<int> { 10, 10, 2, 2 };
    bool arrangeObjects;
    [NonSerialized]
    public Vector3 startPosition;
    RectTransform rectTrans;
    CanvasGroup group;
    animatorParameter iconAP;
    bool animationRunning;
    string sound = string.Empty;

    bool closeTopBar;
    /// <summary>
    /// Also controls the chest. Chest animator calls need a value above zero, and the cutscene
    /// plays only for 1 or 2.
    /// </summary>
    int questType;

    void Start()
    {
        iconAP = icon.GetComponent<animatorParameter>();
        rectTrans = GetComponent<RectTransform>();
        group = GetComponent<CanvasGroup>();
    }

    /*
* passes the reward-prfb to the movementScript as input and so only does the icon-UI
* need to be passed with parameter "_icon"
*/
    public void refreshRewards(List<int> _rewards, int _questType, questManager _qManager)
    {
        qManager = _qManager;

        rewards = _rewards;
        questType = _questType;

        icon.transform.position = startPosition;
        startMovement();
    }

    // Update is called once per frame
    void Update()
    {
        if (closeTopBar)
        {
            closeTopBar = false;

            if (qManager != null)
            {
                qManager.extRewardsReceived();
                qManager.mManager.closeMenu(GetComponent<menu>());

                if (animationCamera != null && animationCamera.enabled)
                {
                    animationCamera.enabled = false;
                }
            }                        
        }

        int n = objManager.getNumberObjects(objectManager.objectNames.rewardItems);
        GameObject obj;
        if (arrangeObjects)
        {
            for (int i = 0; i < n; i++)
            {
                obj = objManager.getObject(objectManager.objectNames.rewardItems, i);
                Vector3 pos = Vector3.zero;
                // Each tile gets an equal share of a full turn. With n = 4, t is 0, 0.25, 0.5 and
                // 0.75, which puts the tiles at the top, right, bottom and left of an ellipse
                // whose radii are a quarter of the rect's width and height, plus a small wobble
                // over time.
                float t = (float)i / n;
                pos.x = (rectTrans.rect.width * 0.25f) * Mathf.Sin(t * Mathf.PI * 2) +
                        (rectTrans.rect.width * 0.008f) * Mathf.Cos(Time.time + i);
                pos.y = (rectTrans.rect.height * 0.25f) * Mathf.Cos(t * Mathf.PI * 2) +
                        (rectTrans.rect.height * 0.008f) * Mathf.Sin(Time.time + i);

                obj.transform.localPosition = Vector3.Lerp(obj.transform.localPosition, pos,
                                                            Time.deltaTime * 8);
            }

            // The first click ends the ring layout; chestState 2 is sent only when questType is
            // above zero and a chest animator exists.
            if (Input.GetMouseButtonDown(0))
            {
                arrangeObjects = false;

                if (animChest != null && questType > 0)
                {
                    animChest.SetInteger("chestState", 2);
                }
            }
        }
        else
        {
            // Tiles move to the centre at twice the rate they shrink. Once their mean distance
            // from the centre falls below 3, the pool is reset and the chest, icon and top bar are
            // set to their end states.
            float averageDistance = 0;

            for (int i = 0; i < n; i++)
            {
                obj = objManager.getObject(objectManager.objectNames.rewardItems, i);

                obj.transform.localPosition = Vector3.Lerp(obj.transform.localPosition, Vector3.zero,
                                                            Time.deltaTime * 8);
                obj.transform.localScale = Vector3.Lerp(obj.transform.localScale, Vector3.zero,
                                                            Time.deltaTime * 4);
                averageDistance += Vector3.Distance(obj.transform.localPosition, Vector3.zero);
            }
            averageDistance /= n;

            if (averageDistance < 3)
            {
                objManager.resetObjects(objectManager.objectNames.rewardItems);

                if (animChest != null && questType > 0)
                {
                    animChest.SetInteger("chestState", 0);
                }

                if (iconAP != null)
                {
                    iconAP.setInt("animationState", 3);
                }

                if (qManager != null && qManager.mManager.topBar != null)
                {
                    qManager.mManager.topBar.refreshPlayerStats();
                }
                
            }

            // Once the canvas group's alpha is zero, the chest triggers and the icon state are
            // reset for the next reward.
            if (group.alpha == 0)
            {
                resetStatus();
            }

        }

        // A click while the cutscene runs spawns the tiles at once and fires FastForward on the
        // chest. Clearing animationRunning first makes this happen for one click only.
        if(animationRunning && Input.GetMouseButtonDown(0))
        {
            animationRunning = false;
            startArrangeObjects();
            animChest.SetTrigger("FastForward");
        }
    }

    public void finishReward()
    {
        closeTopBar = true;

        icon.SetActive(false);
    }

    public void extMovementFinished()
    {
        if (iconAP != null)
        {
            iconAP.setInt("animationState", 2);
        }
    }

    void resetStatus()
    {
        animChest.ResetTrigger("Level1");
        animChest.ResetTrigger("Level2");
        icon.SetActive(true);
        if (iconAP != null)
        {
            iconAP.setInt("animationState", 1);
        }

    }

    public void animationFinisherPoof()
    {
        // Quest types 1 and 2 get the chest cutscene when a chest animator exists; all other types
        // go straight to the tiles.
        if (animChest != null && questType > 0 && questType < 3)
        {
            showAnimation(questType);
        }
        else
        {
            startArrangeObjects();
        }
    }

    public void startArrangeObjects()
    {
        // With four reward entries this spawns three tiles. Entries 0 and 1 become xp and currency
        // tiles showing their amounts; entry 2 becomes an item tile with amount 1, whose sprite
        // comes from the category in rewards[2] and the id in rewards[3].
        for (int i = 0; i < rewards.Count - 1; i++)
        {
            rewardItem item = objManager.returnObject(objectManager.objectNames.rewardItems, transform).GetComponent<rewardItem>();
            item.transform.position = transform.position;
            if (i < rewards.Count - 2)
            {
                item.refreshItem(rewards[i], (rewardItem.itemTypes)i, (questTypes)questType);
            }
            else
            {
                Sprite sprite = spriteManager.returnSprite(
                    dummyValues.getSpriteType((categoryNames)rewards[2], 0),
                    dummyValues.getValue((categoryNames)rewards[2], rewards[3], dummyValues.itemData.spriteValue)
                );
                item.refreshItem(sprite, 1, (rewardItem.itemTypes)i, (questTypes)questType);
            }
        }

        arrangeObjects = true;
    }

    void showAnimation(int _rewardType)
    {
        if (animationCamera != null && !animationCamera.enabled)
        {
            animationCamera.enabled = true;
        }

        // Builds the trigger name from the type, so 2 gives "Level2"; chestState 1 marks the
        // cutscene as running. Both types play the same sound.
        animChest.SetTrigger("Level" + _rewardType);
        animChest.SetInteger("chestState", 1);
        switch (_rewardType)
        {
            case 1:
                playSound("sfx_shop_buy_soft_cutscene_01&02");
                break;
            case 2:
                playSound("sfx_shop_buy_soft_cutscene_01&02");
                break;
            default:
                break;
        }

        animationRunning = true;
    }

    void playSound(string _sound)
    {
        sound = _sound;

        soundManager.play(sound);
    }

    void startMovement()
    {
        flyFromUItoUI flyScript = icon.GetComponent<flyFromUItoUI>();
        flyScript.startMovement(this);
    }

    public void extFinishAnimation()
    {
        animationRunning = false;
    }
}
