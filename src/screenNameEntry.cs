/*
 * Name entry screen. It enables Okay only for names longer than two characters, then clears the
 * country map, stores the name and calls login with false.
 */
using UnityEngine;
using UnityEngine.UI;

public class screenNameEntry : MonoBehaviour
{
    public InputField nameEntry;
    public Button btnOkay;
    public hubDummy hDummy;

    void onOpen()
    {
        nameEntry.text = string.Empty;
    }

    public void onValueChanged()
    {
        btnOkay.interactable = nameEntry.text.Length > 2;
    }

    public void clickOnOkay()
    {
        mapData.clearCountryMap();
        hDummy.username = nameEntry.text;
        hDummy.login(false);
    }
}
