/*
 * Shows a count of remaining seconds in the attached Text as hours, minutes and seconds through
 * _TimeFormat, and a coroutine lowers lastSecond once per second. OnDisable pauses the count and
 * OnEnable resumes it from the kept lastSecond; StartCountDown restarts it with a new value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class CountDownController : MonoBehaviour {

    //Text控件
    private Text text;

    public long lastSecond;

    [TextArea]
    public string _TimeFormat = "Ends in {0}:{1}:{2}";

    private Coroutine coroutine;

    void Start ()
    {
        text = this.GetComponent<Text>();
        // OnEnable and StartCountDown leave the first countdown to Start (no text before it); any
        // one running is stopped here so only one runs.
        if(coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(CountDown());
}

    void OnEnable()
    {
        // text is only set in Start, so the enable that comes before Start does nothing here.
        if (text)
        {
            coroutine = StartCoroutine(CountDown());
        }
    }

    void OnDisable()
    {
        if(coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }


    IEnumerator CountDown()
    {
        // Each value is shown before it is decremented, so the last text written is for 1 second
        // and 0 is never displayed.
        while(lastSecond > 0)
        {   
            ShowTimeText(lastSecond);

            lastSecond--;
            yield return new WaitForSeconds(1);
        }
        
    }

    public void StartCountDown(long countdown)
    {
        if(coroutine != null)
        {
            StopCoroutine(coroutine);
        }

        lastSecond = countdown;

        // While the Text is inactive only lastSecond is stored, and OnEnable starts the countdown
        // later.
        if (text && text.IsActive())
        {
            coroutine = StartCoroutine(CountDown());
        }
    }

    private void ShowTimeText(long second)
    {
        // 3725 seconds gives hour 1, leaving 125, then minute 2 and second 5, shown as "01:02:05".
        int hour = (int)(second /3600);
        second -= (hour * 3600);
        int minute = (int)(second / 60);
        second -= (minute * 60);

        if (text)
        {
            text.text = string.Format(_TimeFormat, hour.ToString("D2"), minute.ToString("D2"), second.ToString("D2"));
        }
    }
}
