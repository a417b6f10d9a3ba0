/*
 * Applies the colour, symbol and shadow set in the inspector to a round button at start, and adds
 * a click-sound listener when sound is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class roundButton : MonoBehaviour
{
    public enum buttonColors
    {
        black,
        red,
        green
    }
    public buttonColors buttonColor;
    public buttonSymbols buttonSymbol = buttonSymbols.training;
    public bool shadow, sound = true;

    [Header("References")]
    public Image imgReleased;
    public Image imgPressed;
    public Image imgIcon;
    public Image imgShadow;

    public Sprite[] sprReleased;
    public Sprite[] sprPressed;

    // Use this for initialization
    void Start()
    {
        setColor(buttonColor);
        setSymbol(buttonSymbol);
        showShadow(shadow);

        if (sound)
        {
            GetComponent<Button>().onClick.AddListener(() => soundManager.play("sfx_button_click_01"));
        }
    }

    void setColor(buttonColors _buttonColor)
    {
        buttonColor = _buttonColor;
        int n = (int)_buttonColor;
        // The colour's enum value indexes both sprite arrays, so each array needs one entry per
        // colour; green, for example, reads index 2.
        imgReleased.sprite = sprReleased[n];
        imgPressed.sprite = sprPressed[n];
    }

    void setSymbol(buttonSymbols _buttonSymbol)
    {
        buttonSymbol = _buttonSymbol; 
        // Symbol sprites are offset by one, so the first symbol reads index 1.
        imgIcon.sprite = spriteManager.returnSprite(spriteTypes.miscIcons, (int)_buttonSymbol + 1);
    }

    void showShadow(bool _show)
    {
        shadow = _show;
        imgShadow.enabled = _show;
    }
}
