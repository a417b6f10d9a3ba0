/*
 * Fires each Animator trigger once, on the first frame that m_ingame.currentRoundTime is at or
 * below that entry's time. The triggered flag is not serialized, so it starts false.
 */
using UnityEngine;

public class animationCountdownTimer : MonoBehaviour
{
    Animator ani;

    public ingameDummy m_ingame;
    public aniParameter[] parameter;
    [System.Serializable]
    public class aniParameter
    {
        public string name = string.Empty;
        public int time;
        [System.NonSerialized]
        public bool triggered;
    }
    void Start()
    {
        ani = GetComponent<Animator>();
    }

    void Update()
    {
        for (int i = 0; i < parameter.Length; i++)
        {
            // For example, an entry with time 10 fires as soon as the round time reaches 10 or
            // less, and never again.
            if (m_ingame.currentRoundTime <= parameter[i].time && !parameter[i].triggered)
            {
                ani.SetTrigger(parameter[i].name);
                parameter[i].triggered = true;
            }
        }
    }
}
