/*
 * UI helpers that build a name-to-GameObject map of a whole hierarchy, instantiate a prefab under
 * a UI root at a chosen sibling position, and convert a RectTransform to a screen rectangle.
 */
using UnityEngine;
using System.Collections.Generic;
using PRIROLIOCore;
using LitJson;

namespace DorneTra{
    public class GameUIUtils 
    {
        /// <summary>
        /// 根据游戏对象，获取对应的GameObject
        /// </summary>
        public static Dictionary<string , GameObject> CollectAllGameObjects(GameObject _RootGameObject)
        {
            Dictionary<string, GameObject> map = new Dictionary<string, GameObject>();
            // The map includes the root itself and every descendant, filled depth-first by
            // CollectAllGameObject.
            CollectAllGameObject(ref map, _RootGameObject);
            return map;
        }

        /// <summary>
        /// 获取游戏对象名称和游戏对象的映射
        /// </summary>
        private static void CollectAllGameObject(ref Dictionary<string, GameObject> objectMap, GameObject _GameObject)
        {
            //如果之前已经存在，进行替换
            if(objectMap.ContainsKey(_GameObject.name))
            {
                // A later-visited object with the same name replaces the earlier one.
                objectMap[_GameObject.name] = _GameObject;
            }
            //添加映射
            else
            {
                objectMap.Add(_GameObject.name, _GameObject);
            }
            //找到所有的孩子
            for (int i = 0; i < _GameObject.transform.childCount; i++)
            {
                // Children are visited in index order, each subtree fully before the next. With
                // two descendants named "Icon", the one reached last in this order stays in the
                // map.
                CollectAllGameObject(ref objectMap, _GameObject.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// 添加view 
        /// <para/> 多个view可以共用一个prefab,
        /// <para/> 即一个预制件预制件可以生成多个View
        /// </summary>
        public static GameObject AddViewByPrefab(GameObject _Prefab, GameObject _UIRoot ,int sibIdx = -1)
        {
            if (_Prefab == null)
            {
                return null;
            }
            Transform uiRootTransform = _UIRoot.transform;
            // With worldPositionStays false, the prefab keeps its own local position, scale and
            // anchors relative to the root.
            GameObject go = MonoBehaviour.Instantiate(_Prefab, uiRootTransform, false);
            // Indices from 0 are applied. With the default -1, the new view stays as the last
            // sibling.
            if(sibIdx >= 0)
            {
                go.transform.SetSiblingIndex(sibIdx);
            }
            return go;
        }

        /// <summary>
        /// 屏幕坐标转换，将GameObject中的RectTransform属性转换为屏幕坐标
        /// </summary>
        public static Rect RectTransformToScreenSpace(RectTransform transform)
        {
            Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
            // Y is flipped against Screen.height to give a top-left origin. The corner used is the
            // transform's position, which is its pivot.
            Rect rect = new Rect(transform.position.x, Screen.height - transform.position.y, size.x, size.y);
            return rect;
        }
    }
}
