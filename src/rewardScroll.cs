/*
 * Shows an achievement medal scroll. open sets the current medal sprite and opens the menu. The
 * first click opens the scroll and starts a five-second shader transition to the next medal,
 * loaded into the material by refreshScroll; Update drives its progress. A click after the
 * transition ends closes the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class rewardScroll : MonoBehaviour, IPointerClickHandler
{
    public enum scrollSprites
    {
        none,
        patchNote,
        bronze,
        silver,
        gold,
        platin
    }
    public bool openScroll;

    [Header("References")]
    public menuManager manager;
    public Text txtTitle;
    public Text txtNotification;
    public Image imgRewardIcon;
    public Animator animScroll;

    private bool scrollIsOpen;
    private int currentMedal;

    private bool frizzle;
    public string title = string.Empty;
    public string notification = string.Empty;
    private float frizzleTime = 5f;

    void onOpen()
    {
        if (!scrollIsOpen && openScroll)
        {
            toggleScroll();
        }
    }

    private void Start()
    {
        // Each scroll works on its own copy of the material, so the progress and texture written
        // here do not change other images that share the original.
        Material newMat = Instantiate(imgRewardIcon.material);
        imgRewardIcon.material = newMat;
    }

    void Update()
    {
        if (frizzle)
        {
            frizzleTime -= Time.deltaTime;

            // Progress moves only in the last second: at frizzleTime 0.25 it is 1 - 0.25 = 0.75,
            // and it nears the full transition as the timer reaches zero.
            if (frizzleTime > 0 && frizzleTime <= 1)
            {
                imgRewardIcon.material.SetFloat("_Progress1", 1f - frizzleTime);
            }
            else if (frizzleTime <= 0)
            {
                // At the end the shader is reset and the sprite itself becomes the next medal; the
                // timer is set again for another run.
                imgRewardIcon.material.SetFloat("_Progress1", 0f);
                frizzleTime = 5f;
                frizzle = false;

                imgRewardIcon.sprite = spriteManager.returnSprite(spriteTypes.miscAchievementsMedals, currentMedal + 1);
            }
        }
    }

    public void refreshScroll(int _scrollSprite, string _notification, string _title)
    {
        // Targets currentMedal + 1, the same sprite that Update switches to when the transition
        // ends.
        Sprite sprCurrentMedal = spriteManager.returnSprite(spriteTypes.miscAchievementsMedals, currentMedal + 1);

        if (sprCurrentMedal != null)
        {
            imgRewardIcon.material.SetTexture("_TransitionTex", sprCurrentMedal.texture);
        }
    }

    public void open(int _currentMedal)
    {
        currentMedal = _currentMedal;
        imgRewardIcon.sprite = spriteManager.returnSprite(spriteTypes.miscAchievementsMedals, currentMedal);
        manager.openMenu1(transform.GetComponent<menu>());
    }

    public void clickOnScroll()
    {
    }

    void toggleScroll()
    {
        scrollIsOpen = !scrollIsOpen;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!scrollIsOpen)
        {
            animScroll.SetTrigger("triggerOpen");
            frizzle = true;
            frizzleTime = 5f;

            refreshScroll(currentMedal, this.notification, title);
            toggleScroll();
        }
        else if (!frizzle)
        {
            // Clicks are ignored during the transition. After it finishes, a click forces the end
            // state, closes the menu and sets scrollIsOpen back to false.
            imgRewardIcon.material.SetFloat("_Progress1", 0f);
            frizzleTime = 5f;
            frizzle = false;
            imgRewardIcon.sprite = spriteManager.returnSprite(spriteTypes.miscAchievementsMedals, currentMedal + 1);
            manager.closeMenu(transform.GetComponent<menu>());
            toggleScroll();
        }
    }
}
