/*
 * Runs the PvP warm-up countdown as soon as the view starts, animating the text with DOTween
 * scaling and alpha fades, then closes the window and sends END_WARM_UP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIROLIOCore;
using DorneTra;
using DG.Tweening;
using UnityEngine.UI;

public class PVPWarmUpView : MonoBehaviour
{

    #region ANIM
    private const float Count_Down_Time = 1f;

    [Header ("动画UI")]
    public Text CountDownTxt = null;

    #endregion


    void Start ()
    {
        StartCoroutine(CountDown());

    }
    void OnDestroy()
    {
        StopCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        // The text starts at 1.5x scale and shrinks to normal in 0.5 s before counting begins.
        CountDownTxt.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        CountDownTxt.transform.DOScale(Vector3.one, 0.5f);
        yield return new WaitForSeconds(0.5f);

        for (int i = 3; i > 0; i--)
        {
            SoundController.Instance.PlayCountDown();
            CountDownTxt.text = "" + (i);
            CountDownTxt.CrossFadeAlpha(0.0f, 0.9f, false);
            // Example for i = 3: "3" fades out and grows to 3x over 0.9 s, then the callback shows
            // "2" at full alpha and shrinks it back in 0.1 s. i is unchanged at that point because
            // the loop waits 1 s, so the last step ends on "0".
            CountDownTxt.transform.DOScale(new Vector3(3f, 3f, 3f), 0.9f).OnComplete(
                () =>
                {
                    CountDownTxt.CrossFadeAlpha(1.0f, 0.1f, false);
                    string t=string.Empty;
                    if (i-1 == 0)
                        t = "0";
                    else
                        t =""+(i - 1);
                    CountDownTxt.text = t;
                    CountDownTxt.transform.DOScale(new Vector3(1, 1, 1), 0.1f);

                }
                );
            yield return new WaitForSeconds(1f);
        }

        SoundController.Instance.PlayLastCountDown();

        yield return new WaitForSeconds(0.5f);
        EndCountDown();
    }

    private void EndCountDown()
    {
        WindowUtil.CloseWindow(gameObject);
        PRIROLIOCore.NotificationController.Instance.SendNotification(NotificationConst.END_WARM_UP);
        SoundController.Instance.StopEnvironmentAudio();
    }
}
