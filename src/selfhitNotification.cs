/*
 * Fires the animator's "Healed" trigger when the dummy's ammo button holds the repair item,
 * "Shielded" for the shield, and nothing otherwise.
 */
using UnityEngine;

public class selfhitNotification : MonoBehaviour
{

    public ingameDummy dummy;
    public Animator animator;

    public void aeSetTrigger()
    {
        if (dummy.ammoButton.itemID == (int)ammoStats.ammoIDs.REPAIR)
        {
            animator.SetTrigger("Healed");
        }
        else if (dummy.ammoButton.itemID == (int)ammoStats.ammoIDs.SHIELD)
        {
            animator.SetTrigger("Shielded");
        }
    }
}
