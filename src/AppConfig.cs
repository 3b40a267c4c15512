/*
 * Loads application settings once from the INI text asset at the Resources path
 * "Configs/app_config" and caches them in static fields. Every public property calls Init before
 * returning its field, so the first property read does the load and later reads only return the
 * cached value. Values are read through GetStr and GetBool, which try the "app_config" section
 * before the section named by FallbackSectionName.
 */
using LitJson;
using System;
using UnityEngine;


public class AppConfig
{
    /// <summary>
    /// Set only after every key has been read and the parser closed. A missing key throws out of
    /// Init before that, so the flag stays false and the next property read retries the whole load.
    /// </summary>
    private static bool isInit = false;

    private const string DefaultSectionName = "app_config";

    #region 配置

    private static string umeng_id = string.Empty;
    private static string facebook_Id = string.Empty;
    private static string platform = string.Empty;
    private static string facebook_video_id = string.Empty;
    private static string admob_id = string.Empty;
    private static string client_name = string.Empty;
    private static string appid = string.Empty;
    private static string AF = string.Empty;
    private static bool debug = false;
    private static bool print_log = false;
    private static string name = string.Empty;
    #endregion

    public static void Init()
    {
        if (!isInit)
        {
            string path = "Configs/" + DefaultSectionName;
            // The path has no extension because Resources.Load takes paths relative to a Resources
            // folder, without one.
            TextAsset textAsset = Resources.Load(path) as TextAsset;
            INIParser iniParser = new INIParser();
            iniParser.Open(textAsset);
            // Each key is looked up in "app_config" first, then in the fallback section. A key
            // missing from both throws, so the file must define every key read here.
            umeng_id = GetStr(iniParser, FallbackSectionName, "umengid", string.Empty);
            facebook_Id = GetStr(iniParser, FallbackSectionName, "facebookid", string.Empty);
            platform = GetStr(iniParser, FallbackSectionName, "platform", string.Empty);
            client_name = GetStr(iniParser, FallbackSectionName, "ClientName", string.Empty);
            appid = GetStr(iniParser, FallbackSectionName, "Appid", string.Empty);
            AF = GetStr(iniParser, FallbackSectionName, "AppsFlyer", string.Empty);
            debug = GetBool(iniParser, FallbackSectionName, "debug", false);
            print_log = GetBool(iniParser , FallbackSectionName , "print_log" , false);
            name = GetStr(iniParser , FallbackSectionName , "name" , string.Empty);

            iniParser.Close();
            isInit = true;
        }
    }

    /// <summary>
    /// 先读取包名区段的值会先读DefaultSectionName
    /// </summary>
    private static string GetStr(INIParser ini , string sectionName, string key, string DefaultValue)
    {
        // A key found in "app_config" wins even when sectionName names another section: with
        // "platform" in both sections, the "app_config" value is returned. DefaultValue is only
        // handed to ReadValue, because a key absent from both sections throws instead of returning
        // it.
        if(ini.IsKeyExists(DefaultSectionName , key))
        {
            return ini.ReadValue(DefaultSectionName, key, DefaultValue);
        }
        else if(ini.IsKeyExists(sectionName, key))
        {
            return ini.ReadValue(sectionName, key, DefaultValue);
        }

        throw new Exception(string.Format("{0} don`t have {1}", sectionName , key));
    }

    /// <summary>
    /// Uses the same lookup order and missing-key exception as GetStr, for boolean values; unlike
    /// GetStr it is public.
    /// </summary>
    public static bool GetBool(INIParser ini , string sectionName , string key , bool DefaultValue)
    {
        if (ini.IsKeyExists(DefaultSectionName, key))
        {
            return ini.ReadValue(DefaultSectionName, key, DefaultValue);
        }
        else if (ini.IsKeyExists(sectionName, key))
        {
            return ini.ReadValue(sectionName, key, DefaultValue);
        }

        throw new Exception(string.Format("{0} don`t have {1}", sectionName, key));
    }

    /// <summary>
    /// Like every getter below, calls Init first, so no separate setup call is needed before
    /// reading settings.
    /// </summary>
    public static bool Debug
    {
        get
        {
            Init();

            return debug;
        }
    }

    public static bool PrintLog
    {
        get
        {
            Init();

            return print_log;
        }
    }

    #region 自动生成的代码

    /// <summary>
    /// Second section searched after "app_config"; it is also the section named in the missing-key
    /// exception message.
    /// </summary>
    private static string FallbackSectionName
    {
        get
        {
            return "andoird_config";
        }
    }

    #region 配置

    public static string UmengId
    {
        get
        {
            Init();

            return umeng_id;
        }
    }
    public static string FacebookId
    {
        get
        {
            Init();

            return facebook_Id;
        }
    }
    public static string Platform
    {
        get
        {
            Init();

            return platform;
        }
    }
    public static string ClientName
    {
        get
        {
            Init();
            return client_name;
        }
    }

    public static string AppName
    {
        get
        {
            Init();
            return name;
        }
    }

    public static string Appid
    {
        get
        {
            Init();
            return appid;
        }
    }

    public static string AppsFlyer
    {
        get
        {
            Init();
            return AF;
        }
    }

    public static string facebookVideo
    {
        get
        {
            Init();
            return facebook_video_id;
        }
    }

    public static string Admob
    {
        get
        {
            Init();
            return admob_id;
        }
    }

    #endregion

    #endregion
}
