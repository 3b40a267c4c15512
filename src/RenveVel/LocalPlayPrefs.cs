/*
 * Wraps Unity PlayerPrefs for generic get and set by working out the runtime type of the value or
 * default. Int and bool are stored as ints, float as a float, and string as is. Double and long
 * are stored as strings and parsed back on read. A key is used unchanged for common data and
 * otherwise gets the active scene name appended, so a read must use the same isCommonData value
 * and be made in the same scene as the write. Each save flushes PlayerPrefs to disk.
 */
using LitJson;
using System;
using UnityEngine.SceneManagement;

namespace RenveVel
{
    public class LocalPlayPrefs : Singleton<LocalPlayPrefs>
    {
        public LocalPlayPrefs()
        {
            // Lets LitJson put JSON integers into long targets by widening int to long.
            JsonMapper.RegisterImporter<int, long>((value) => { return value; });
        }

        /// <summary>
        /// 保存key-value值
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value值</param>
        /// <param name="isCommonData">是否保存在公共数据</param>
        public void Save<T>(string key, T value, bool isCommonData = true)
        {
            // Boxing allows `is` checks on the generic T. A type not matched below is not saved at
            // all.
            object obj = value;

            if (obj is int || obj is bool)
            {
                // Convert.ToInt32 turns true into 1 and false into 0, which GetBooleanValue reads
                // back by comparing with 1.
                Save(key, Convert.ToInt32(obj), isCommonData);
                return;
            }
            
            if (obj is float)
            {
                Save(key, Convert.ToSingle(obj), isCommonData);
                return;
            }
            
            if (obj is string)
            {
                Save(key, Convert.ToString(obj), isCommonData);
                return;
            }
            
            if (obj is double)
            { 
                Save(key, Convert.ToString(obj), isCommonData);
                return;
            }
            if (obj is long)
            {
                Save(key, Convert.ToString(obj), isCommonData);
                return;
            }
        }

        /// <summary>
        /// 获取key对应的value值
        /// </summary>
        /// <typeparam name="T">value值的类型</typeparam>
        /// <param name="key">key</param>
        /// <param name="defaultValue">如果获取不到对应的key则返回的默认值</param>
        /// <param name="isCommonData">是否保存在公共数据</param>
        /// <returns>key对应的value值，获取不到则返回默认值</returns>
        public T GetValue<T>(string key, T defaultValue, bool isCommonData = true)
        {
            // A null default, such as a null string, matches no branch, so it is returned without
            // reading PlayerPrefs.
            object obj = defaultValue;

            if (obj is int)
            {
                return (T)GetIntValue(key, Convert.ToInt32(obj), isCommonData);
            }
            if (obj is bool)
            {
                // The bool default becomes 0 or 1. A stored value of 1 yields true, and any other
                // stored int, for example 2, yields false.
                return (T)GetBooleanValue(key, Convert.ToInt32(obj), isCommonData);
            }
            if (obj is float)
            {
                return (T)GetFloatValue(key, Convert.ToSingle(obj), isCommonData);
            }
            if (obj is string)
            {
                return (T)GetStringValue(key, Convert.ToString(obj), isCommonData);
            }
            if (obj is double)
            {
                return (T)(object)Convert.ToDouble(GetStringValue(key, Convert.ToString(obj), isCommonData));
            }
            if (obj is long)
            {
                // A long comes back from its string form, and a default of 5L round-trips through
                // "5".
                return (T)(object)Convert.ToInt64(GetStringValue(key, Convert.ToString(obj), isCommonData));
            }
            return defaultValue;
        }
        /// <summary>
        /// For example, key "coins" with isCommonData false in the scene "Level1" becomes
        /// "coins_Level1".
        /// </summary>
        private string GetSceneKey(string key, bool isCommonData)
        {
            if (isCommonData)
                return key;
            return string.Format("{0}_{1}", key, SceneManager.GetActiveScene().name);
            //根据当前场景的名字来生成不同的key
        }
        private void Save(string key, int value, bool isCommonData)
        {
            UnityEngine.PlayerPrefs.SetInt(GetSceneKey(key, isCommonData), value);
            UnityEngine.PlayerPrefs.Save();
        }
        private void Save(string key, float value, bool isCommonData)
        {
            UnityEngine.PlayerPrefs.SetFloat(GetSceneKey(key, isCommonData), value);
            UnityEngine.PlayerPrefs.Save();
        }
        private void Save(string key, string value, bool isCommonData)
        {
            UnityEngine.PlayerPrefs.SetString(GetSceneKey(key, isCommonData), value);
            UnityEngine.PlayerPrefs.Save();
        }
        private object GetIntValue(string key, int nDefaultValue, bool isCommonData)
        {
            return UnityEngine.PlayerPrefs.GetInt(GetSceneKey(key, isCommonData), nDefaultValue);
        }
        private object GetFloatValue(string key, float fDefaultValue, bool isCommonData)
        {
            return UnityEngine.PlayerPrefs.GetFloat(GetSceneKey(key, isCommonData), fDefaultValue);
        }
        private object GetStringValue(string key, string strDefaultValue, bool isCommonData)
        {
            return UnityEngine.PlayerPrefs.GetString(GetSceneKey(key, isCommonData), strDefaultValue);
        }
        private object GetBooleanValue(string key, int defaultValue, bool isCommonData)
        {
            return UnityEngine.PlayerPrefs.GetInt(GetSceneKey(key, isCommonData), defaultValue) == 1 ? true : false;
        }
    }
}
