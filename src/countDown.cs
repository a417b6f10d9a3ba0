using UnityEngine;
using UnityEngine.SocialPlatforms;

public class countDown : MonoBehaviour
{
	[Info("Calls function 'countdownDone()' on all these scripts when countdown is done.")]
    public MonoBehaviour[] messageTargets;

	[Header("References")]
	public UnityEngine.UI.RawImage[] digitSprites;
	
	protected float current;
    private bool stop;
    private int[] digits = new int[4];

    public int seconds = 90;

    void Start()
    {
        //Set the counter time if it's > 0
        if(seconds>0)
        {
            startCountdown(seconds);
        }
    }

	protected virtual void Update ()
	{
        //Adjust the displayed time if needed
		if(!stop && current>0.0f)
		{
            current -= Time.deltaTime;
            //Let us know when its done
			if(current<=0.0f) 
            {
                current = 0.0f;
                for (int i = 0; i < messageTargets.Length; i++)
                {
                    // This is sent once, when the time first reaches zero. DontRequireReceiver
                    // lets targets without the method be skipped.
                    messageTargets[i].SendMessage("countdownDone", SendMessageOptions.DontRequireReceiver);
                }
            }
			
			setClock();
		}

        //Set the textures of the clock, smoothly moving each digit towards its target
        for (int i = 0; i < digits.Length; i++)
        {
            var tmpRect = digitSprites[i].uvRect;
            // Each digit is one tenth of the strip. For example, digit 3 targets 0.6 and digit 0
            // targets 0.9.
            var target = 0.9f - digits[i] /10f;
            tmpRect.y %= 1;
            // Shifting the target by a whole repeat makes the digit roll the short way. For
            // example, going from 0.9 to 0.0 targets 1.0 and moves 0.1 instead of 0.9.
            if (tmpRect.y - target > 0.5f)
            {
                target += 1;
            }
            else if (tmpRect.y - target < -0.5f)
            {
                target -= 1;
            }
		    // The digits keep easing every frame, even while the clock is stopped.
		    tmpRect.y = Mathf.Lerp(tmpRect.y, target, Time.deltaTime*5);
            digitSprites[i].uvRect = tmpRect;
        }
    }

    /// <summary>
    /// Set the clock digits based on the remaining time
    /// </summary>
	void setClock()
	{
		int minute = Mathf.FloorToInt(current / 60);
		// Rounding up means 89.5 s shows 01:30, and 59.5 s gives 60 seconds, which carries over to
		// 01:00.
		int second = Mathf.CeilToInt(current - (minute*60));
        if (second >= 60)
        {
            minute += 1;
            second -= 60;
        }
        digits[0] = Mathf.FloorToInt(minute/10f);
        digits[1] = minute - (digits[0]*10);
        digits[2] = Mathf.FloorToInt(second/10f);
        digits[3] = second - (digits[2]*10);
    }

    /// <summary>
    /// Starts the clock countdown and snaps the digits to the given time
    /// </summary>
    /// <param name="_seconds">Sets the seconds for the clock and restarts the countdown</param>
	public void startCountdown(int _seconds)
	{
	    stop = false;
	    current = _seconds;
		setClock();
		

        for (int i = 0; i < digits.Length; i++)
        {
            var tmpRect = digitSprites[i].uvRect;
            tmpRect.y = 0.9f - digits[i]/10f;
            digitSprites[i].uvRect = tmpRect;
        }
    }

    /// <summary>
    /// The stop flag is not cleared here. Without snap, the digits follow only once Update runs
    /// setClock, which it skips while stopped or at zero.
    /// </summary>
    public void setCountdown(float _time, bool _snap)
    {
        current = _time;
        if(_snap)
        {
            setClock();

            for (int i = 0; i < digits.Length; i++)
            {
                var tmpRect = digitSprites[i].uvRect;
                tmpRect.y = 0.9f - digits[i] / 10f;
                digitSprites[i].uvRect = tmpRect;
            }
        }
    }

    /// <summary>
    /// Stops the clock
    /// </summary>
    public void stopCountdown()
    {
        stop = true;
    }

    /// <summary>
    /// Retruns the remaining time on the clock in seconds
    /// </summary>
    public float getTime()
    {
        return current;
    }
}
