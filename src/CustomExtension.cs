/*
 * Extension helpers that test a GameObject for a component, format an exception's text for logs,
 * and read optional keys from LitJson JsonData with defaults.
 */
using Game;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// 对类的扩展
/// </summary>
public static class CustomExtension
{
    /// <summary>
    /// 是否包含某种类的Component
    /// </summary>
    public static bool HasComponent<T>(this GameObject gameObject) where T : Component
    {
        return gameObject.GetComponent<T>() != null;
    }

    /// <summary>
    /// 日志格式的信息
    /// </summary>
    public static string LogMessage(this System.Exception e)
    {
        // A null exception yields "No Exception" instead of throwing.
        return e != null ? e.Message + "\n" + e.StackTrace : "No Exception";
    }

    /// <summary>
    /// 解析string格式
    /// </summary>
    public static string ParseString(this JsonData jsonData, string key, string defaultValue = "")
    {
        if (jsonData.ContainsKey(key))
        {
            // Only a missing key returns the default. A present key is cast directly, so its
            // stored value must be of the requested type.
            return (string)jsonData[key];
        }

        return defaultValue;
    }
    public static int ParseInt(this JsonData jsonData, string key, int defaultValue = 0)
    {
        if (jsonData.ContainsKey(key))
        {
            return (int)jsonData[key];
        }

        return defaultValue;
    }
}
