/*
 * Steps through a list of Animator parameters, one per left click. A click counts only while
 * activate is true and clickBlocked is false. It applies the current entry to every animator and
 * then blocks clicks until alowClick is called. clickBlocked starts true, so alowClick must run
 * before the first click counts.
 */
using UnityEngine;

public class animationClickTrigger : MonoBehaviour
{
    [System.NonSerialized]
    public bool clickBlocked = true;
    [System.NonSerialized]
    public bool activate;
    private int clickCounter = 0;

    public bool repeatFirstStep;

    public Animator[] animators;
    public aniParameter[] parameter;

    [System.Serializable]
    public class aniParameter
    {
        public string name = string.Empty;
        public types type;
        public bool boolValue = true;
        public int intValue;
        public float floatValue;
    }

    public enum types
    {
        Boolean,
        Integer,
        Float,
        Trigger,
    }

    void Update()
    {
        // With three entries and repeatFirstStep false, clicks apply entries 0, 1 and 2; the
        // counter then reaches 3 and later clicks are ignored.
        if (Input.GetMouseButtonDown(0) && clickCounter < parameter.Length && !clickBlocked && activate)
        {
            clickBlocked = true;
            for (int i = 0; i < animators.Length; i++)
            {
                if (parameter[clickCounter].type == types.Trigger)
                {
                    animators[i].SetTrigger(parameter[clickCounter].name);
                }
                else if (parameter[clickCounter].type == types.Boolean)
                {
                    animators[i].SetBool(parameter[clickCounter].name, parameter[clickCounter].boolValue);
                }
                else if (parameter[clickCounter].type == types.Integer)
                {
                    animators[i].SetInteger(parameter[clickCounter].name, parameter[clickCounter].intValue);
                }
                else if (parameter[clickCounter].type == types.Float)
                {
                    animators[i].SetFloat(parameter[clickCounter].name, parameter[clickCounter].floatValue);
                }
            }
            // With repeatFirstStep set, the counter stays at 0, so every click applies the first
            // entry again.
            if (!repeatFirstStep)
            {
                clickCounter++;
            }
        }
    }

    /// <summary>
    /// Opens clicks again; each accepted click blocks them until this is called once more.
    /// </summary>
    public void alowClick()
    {
        clickBlocked = false;
    }
}
