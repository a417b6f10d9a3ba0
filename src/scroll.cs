/*
 * Notification scroll with a localized title and text and an icon picked by scrollSprites. Opening
 * the menu starts a 0.5 s delay, after which the scroll may open itself; each open blocks clicks
 * for 1.5 s while the animation plays. When idle, a click opens a closed scroll or closes the menu
 * of an open one.
 */
using UnityEngine;
using UnityEngine.UI;

public class scroll : MonoBehaviour
{
    public enum scrollSprites
    {
        none,
        patchNote,
        level10,
        level20,
        level30,
        level40,
        map25,
        map50,
        map75,
        map100,
    }
    public bool autoOpenScroll;    

    [Header("References")]
    public menuManager mManager;
    public Text txtTitle;
    public Text txtNotification;
    public Image imgIcon;
    public Animator animScroll;

    bool scrollIsOpen, animationIsRunning;
    float timeCount;

    public scrollSprites scrollSprite;
    public string title = string.Empty;
    public string notification = string.Empty;

    void Update()
    {
        if (animationIsRunning)
        {
            if (timeCount > 0)
            {
                timeCount -= Time.deltaTime;
            }

            // The timer is clamped at zero. Auto-open happens only when the scroll is closed,
            // autoOpenScroll is set and the build is not marked as beta.
            if (timeCount <= 0)
            {
                timeCount = 0;
                animationIsRunning = false;

                if (!scrollIsOpen && autoOpenScroll && !menuManager.isBetaBuild)
                {
                    openScroll();
                }
            }
        }
    }

    void onOpen()
    {
        refreshScroll(scrollSprite, this.notification, title);
        animationIsRunning = true;
        timeCount = 0.5f;
    }    

    public void refreshScroll(scrollSprites _scrollSprite, string _notification, string _title)
    {
        title = _title;
        this.notification = _notification;
        scrollSprite = _scrollSprite;
        txtTitle.text = localization.getLocalizedString(_title, _title);
        // An empty notification leaves the previous text in place.
        if(_notification != string.Empty)
        {
            txtNotification.text = localization.getLocalizedString(_notification, _notification);
        }

        // The enum value is used directly as the sprite index, so none reads index 0.
        imgIcon.sprite = spriteManager.returnSprite(spriteTypes.miscScrollSymbols, (int)_scrollSprite);
    }    

    void openScroll()
    {
        animScroll.SetTrigger("triggerOpen");
        scrollIsOpen = true;
        animationIsRunning = true;
        timeCount = 1.5f;
    }

    public void clickOnScroll()
    {
        // Clicks are ignored while either timer is running.
        if (!animationIsRunning)
        {
            if (!scrollIsOpen)
            {
                openScroll();
            }
            else
            {
                scrollIsOpen = false;
                mManager.closeMenu(GetComponent<menu>());
            }
        }
    }
}
