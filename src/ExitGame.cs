using RenveVel;
using System;
using UnityEngine;

public class ExitGame : MonoBehaviour
{
    public bool exitAllowed;
    public bool skinViewEnabled;

    private float lastPressExitTime;

    void Start()
    {
        exitAllowed = false;
        lastPressExitTime = Time.time;

        skinViewEnabled = false;
    }

    void Update()
    {

        if (!skinViewEnabled &&
            Input.GetKeyDown(KeyCode.Escape))
        {

            Debug.Log("Escape Pressed");

            if (Time.time - lastPressExitTime > 5)
            {
                exitAllowed = false;
            }

            if (exitAllowed)
            {
                Singleton<EventLogger>.Instance.LogEvent("exit_game", "action", "exit");
                Application.Quit();
            }
#if !IgnoreAd
            else if (Singleton<CommonDataManager>.Instance.ShowExitGameInterAds && !Singleton<CommonDataManager>.Instance.IsNoAdBought)
            {
                if (Singleton<InterstitialAdsManager>.Instance.IsCanShow())
                {
                    Singleton<InterstitialAdsManager>.Instance.ShowAd("exitgame", AdCallBack);
                }
                else
                {
                    exitAllowed = true;
                }
            }
#endif
            else
            {
                exitAllowed = true;
            }

            lastPressExitTime = Time.time;
        }
    }

    void AdCallBack(AdResult adResult, string name)
    {
        try
        {
            switch (adResult)
            {

                case AdResult.AD_Interstitial_SUCCESS:
                    Singleton<EventLogger>.Instance.LogEvent("interstitial_ad_show", "action", "exitgame-" + name);
                    exitAllowed = true;
                    break;
                case AdResult.AD_VIDEO_FAILED:
                    exitAllowed = false;
                    break;
            }

        }
        catch (Exception ex)
        {
            Debug.LogError(ex.LogMessage());
        }
    }

}
