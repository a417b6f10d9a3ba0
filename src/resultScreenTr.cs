/*
 * Drives the post-battle result screen through animation-event callbacks. extRefreshPanels fills
 * the experience panel and sets one pending effect; later events play sounds, open the top bar
 * when experience was earned, and either start the reward effect or refresh stats directly. Each
 * finished reward calls extRefreshPlayerStats, which counts down and at zero closes the top bar;
 * Update then waits for the bar to stop moving before closing this menu and loading the "hub"
 * scene.
 */
using UnityEngine;

public class resultScreenTr : MonoBehaviour
{
    [System.NonSerialized]
    public int valueExperience, valueRank, valueCurrency;

    [Header("References")]
    public rewardPanel panel;
    public rewardEffect effect;
    public GameObject sparkels;
    public playerStats statsBar;
    public menuManager mManager;

    [Header("for tests")]
    public string animParameter = "playerWin";
    public Animator anim;

    int effectCount;
    /// <summary>
    /// isOpenTopBar records whether aeOpenTopBar really opened the bar, so extRefreshPlayerStats
    /// only closes a bar it opened. closeTopBar passes the close request on to Update.
    /// </summary>
    bool isOpenTopBar, closeTopBar, openTopBar;

    // Update is called once per frame
    void Update ()
    {
        // Checks every frame until the top bar's inMotion reads zero, so the scene change waits
        // for the closing motion. The flag is cleared before loadScene, so this runs once.
        if (closeTopBar && mManager.topBar.inMotion == 0)
        {
            mManager.closeMenu(transform.GetComponent<menu>());
            closeTopBar = false;

            mManager.loadScene("hub");
        }
    }

    public void onClose()
    {
        soundManager.fadeOut("sfx_rewards_afterbattle_step_00", 1);
    }

    [Button]
    public void testAnimation()
    {
        extRefreshPanels();

        anim.SetBool(animParameter, !anim.GetBool(animParameter));

        GetComponent<animationClickTrigger>().activate = true;
    }

    public void extRefreshPanels()
    {
        effect.gameObject.SetActive(false);
        panel.extSetType(rewardTypes.experience, valueExperience);

        effectCount = 1;
        openTopBar = valueExperience > 0;
    }

    public void extRefreshPlayerStats(rewardTypes _type)
    {
        if (_type == rewardTypes.experience)
        {
            effectCount--;
            if (valueExperience > 0)
            {
                statsBar.refreshPlayerStats(playerStats.stats.experience);
            }
        }
        else if (_type == rewardTypes.rank)
        {
            effectCount--;
            // Rank refreshes for any nonzero change, negative ones too, while experience and
            // currency need a positive value.
            if (valueRank != 0)
            {
                statsBar.refreshPlayerStats(playerStats.stats.rank);
            }
        }
        else if (_type == rewardTypes.currency)
        {
            effectCount--;
            if (valueCurrency > 0)
            {
                statsBar.refreshPlayerStats(playerStats.stats.softCurrency);
            }
        }

        if (effectCount <= 0)
        {
            closeTopBar = true;
            if (isOpenTopBar)
            {
                mManager.closeTopbar(1f);
                isOpenTopBar = false;
            }
        }
    }

    public void aeTriggerRewardFX(rewardTypes _types)
    {
        // With no effect object or zero experience, the stats refresh runs at once, so the effect
        // count still reaches zero and the screen can close.
        if (effect != null && valueExperience > 0)
        {
            effect.transform.position = panel.image.transform.position;
            effect.gameObject.SetActive(true);
            effect.extStartEffect();

            soundManager.play("sfx_rewards_aftertraining_step_3");
        }
        else
        {
            extRefreshPlayerStats(_types);
        }
    }

    public void aeOpenTopBar()
    {
        isOpenTopBar = openTopBar;
        if (openTopBar)
        {
            mManager.openTopbar();
        }

        soundManager.play("sfx_rewards_aftertraining_step_2");
    }

    public void aeShowStats()
    {
        soundManager.fadeIn("sfx_rewards_afterbattle_step_00", 1f);
        anim.SetTrigger("showStats");
    }

    public void aeSoundPanelIn()
    {
        soundManager.play("sfx_rewards_aftertraining_step_1");
    }
}
