/*
 * Asset that holds native ad placements and switches; LoadRemoteConfig overwrites them from the
 * JSON string in CommonDataManager.NativeAdConfig. Each of enable, maxImpressionTime and native_ad
 * is applied only when present, so a missing key keeps the asset's value. An empty string disables
 * native ads. NativeAds mirrors the JSON list entries, which LitJson matches to its public fields
 * by name.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using RenveVel;
[CreateAssetMenu(menuName = "Config/NativeAd Config")]
public class NativeAdConfig : ScriptableObject
{
    [SerializeField]
    public List<NativeAds> NativeAds;
    public bool Enable = true;
    public int EveryImpressionTime = 3;

    private void OnEnable()
    {

    }
    public void LoadRemoteConfig()
    {
        string configString = Singleton<CommonDataManager>.Instance.NativeAdConfig;
        Debug.Log("remote native ad config : " + configString);
        if (!string.IsNullOrEmpty(configString))
        {
            JsonData jsonData = JsonMapper.ToObject(configString);
            if (JsonDataContainsKey(jsonData, "enable"))
            {
                // These casts sit outside the try, so an enable or maxImpressionTime of another
                // JSON type throws out of the method, as does text that JsonMapper cannot parse.
                Enable = (bool)jsonData["enable"];
            }
            if (JsonDataContainsKey(jsonData, "maxImpressionTime"))
            {
                EveryImpressionTime = (int)jsonData["maxImpressionTime"];
            }
            if (JsonDataContainsKey(jsonData, "native_ad") )
            {
                JsonData nativeAdJson = jsonData["native_ad"];
                try
                {
                    List<NativeAds> remoteNativeAds = JsonMapper.ToObject<List<NativeAds>>(nativeAdJson.ToJson());
                    // The list is cleared only after the remote entries deserialize, so a
                    // malformed native_ad leaves the current list in place.
                    NativeAds.Clear();
                    NativeAds.AddRange(remoteNativeAds);
                }
                catch (System.Exception)
                {

                }
            }
        }
        else
        {
            Enable = false;
        }
    }

    private static bool JsonDataContainsKey(JsonData data, string key)
    {
        bool result = false;

        if (data == null)
        {
            return result;
        }

        if (data.IsObject == false)
        {
            return result;
        }
        // JsonData implements IDictionary, so an object's keys can be tested with Contains.
        System.Collections.IDictionary dictionary = data as System.Collections.IDictionary;
        if (dictionary == null)
        {
            return result;
        }
        if (dictionary.Contains(key))
        {
            result = true;
        }

        return result;
    }
}
[System.Serializable]
public class NativeAds
{
    [SerializeField]
    public string name;
    [SerializeField]
    public string placement_id;
    [SerializeField]
    public int order;
    [SerializeField]
    public bool enable;
    [SerializeField]
    public int retry_limit;
}
