/*
 * EventLogger fans every analytics call out to a list of BaseEventLogger instances that Init
 * fills, calling each one in list order. Init has to run before any logging, because until then
 * the list is empty and every call does nothing. ReportAdStatus turns ad availability and network
 * state into two events. The two post-data classes set their action from an Action value and carry
 * the fields sent with it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Jalsarix.Network;

/// <summary>
/// 事件日志控制组件
/// </summary>
public class EventLogger : Singleton<EventLogger>, BaseEventLogger {
    /// <summary>
    /// The capacity of 3 is only a starting size; Init adds two loggers.
    /// </summary>
    List<BaseEventLogger> EventLoggers = new List<BaseEventLogger>(3);

    public void Init(string key)
    {
        // Clearing first means a repeated Init replaces the loggers instead of adding duplicates,
        // and every logger gets the new key.
        EventLoggers.Clear();
        EventLoggers.Add(new UmengEventLogger());
        EventLoggers.Add(new GAEventLogger());
        

        //echo init
        foreach (BaseEventLogger item in this.EventLoggers) {
            item.Init(key);
        }
    }

    private int _adShow = 0; 
    private int _adNotShow = 0;
    public static float AdShowTime { get; set; }

    /// <summary>
    /// Sends one interstitial event and one video event, each with a value of location plus a
    /// suffix. For example, location "menu" with no ad ready and no network gives "menu-NoNetWork".
    /// Readiness is checked before the network, so an ad that can show reports "-true" even while
    /// offline.
    /// </summary>
    public static void ReportAdStatus(string location)
    {
        if (InterstitialAdsManager.Instance.IsCanShow())
            Singleton<EventLogger>.Instance.LogEvent("fetch_interstital_ads", "action", location + "-true");
        else if(Application.internetReachability == NetworkReachability.NotReachable)
            Singleton<EventLogger>.Instance.LogEvent("fetch_interstital_ads", "action", location + "-NoNetWork");
        else
            Singleton<EventLogger>.Instance.LogEvent("fetch_interstital_ads", "action", location + "-false");
        
        if (PRIROLIOCore.MonoSingleton<MopubMediation>.Instance.IsCanShow())
            Singleton<EventLogger>.Instance.LogEvent("fetch_video_ads", "action", location + "-true");
        else if(Application.internetReachability == NetworkReachability.NotReachable)
            Singleton<EventLogger>.Instance.LogEvent("fetch_video_ads", "action", location + "-NoNetWork");
        else
            Singleton<EventLogger>.Instance.LogEvent("fetch_video_ads", "action", location + "-false");
    }
    

    /// <summary>
    /// log a event,probably like button click.
    /// </summary>
    /// <param name="eventKey">event key.</param>
    /// <param name="eventName">event name.</param>
    /// <param name="value">event value.</param>
    public void LogEvent(string eventKey, string eventName, string value) {
        //echo log
        foreach (BaseEventLogger item in this.EventLoggers) {
            item.LogEvent(eventKey, eventName, value);
        }
    }
    /// <summary>
    /// log a event whose name and value come as a list: the first item is the event name, the
    /// rest joined with "-" is the value.
    /// </summary>
    /// <param name="eventKey">event key.</param>
    /// <param name="Objs">event name, then value parts.</param>
    public void LogEvent(string eventKey, params object[] Objs)
    {
        // Convert.ToString turns a null item into an empty string. For example, ("level", 3,
        // "win") gives name "level" and value "3-win". A single item leaves the value empty, and
        // no items leave both empty.
        string[] parts = Array.ConvertAll(Objs, o => Convert.ToString(o));
        string eventName = parts.Length > 0 ? parts[0] : string.Empty;
        string value = parts.Length > 1 ? string.Join("-", parts, 1, parts.Length - 1) : string.Empty;
        foreach (BaseEventLogger item in this.EventLoggers) {
            item.LogEvent(eventKey, eventName, value);
        }
    }
    /// <summary>
    /// log a event,probably like button click.
    /// </summary>
    /// <param name="eventKey">event key.</param>
    /// <param name="eventName">event name.</param>
    /// <param name="value">event value.</param>
    public void LogEventValue(string eventKey, string eventName, string value, int number)
    {
        //echo log
        foreach (BaseEventLogger item in this.EventLoggers)
        {
            // The number goes unchanged to every logger, next to the string value.
            item.LogEventValue(eventKey, eventName, value, number);
        }
    }

    public void SignIn(string userId)
    {

    }
    public void SignOut() {
        foreach (BaseEventLogger item in this.EventLoggers) {
            item.SignOut();
        }
    }

    /// <summary>
    /// The purchase name and price reach each logger unchanged.
    /// </summary>
    public void IAP(string iapName, double price) {
        foreach (BaseEventLogger item in this.EventLoggers) {
            item.IAP(iapName, price);
        }
    }

}

/// <summary>
/// Request body for binding an account; action is always the name of Action.bind_sns_account, and
/// the token and account name come from the caller.
/// </summary>
public class SnsBindPostData : BasePostData
{
    public string action;
    public string auth_token;
    public string sns_name;

    public SnsBindPostData(string auth_token, string sns_name)
    {
        this.action = Action.bind_sns_account.ToString();
        this.auth_token = auth_token;
        this.sns_name = sns_name;
    }
}

/// <summary>
/// Request body whose action is the name of Action.update_user and whose user carries only the
/// given name.
/// </summary>
public class UserInfoPostData : BasePostData
{
    public string action;
    public EventUserInfo user;

    public UserInfoPostData(string name)
    {
        this.action = Action.update_user.ToString();
        this.user = new EventUserInfo {user_name = name};
    }
}
