/*
 * Loads view prefabs, sprites and particle-system prefabs from Resources by putting a fixed folder
 * in front of the given name.
 */
using UnityEngine;

namespace DorneTra
{
    /// <summary>
    /// 资源工具类
    /// </summary>
    public class ResourceUtils
    {
        private const string DEFAULT_PREFAB_ROOT_PATH = "Prefabs/View/";
        private const string DEFAULT_SPRITE_PATH = "Sprites/";
        private const string DEFAULT_PARTICLE_PATH = "Prefabs/ParticleSystem/";

        /// <summary>
        /// 通过名称获取预制对象
        /// </summary>
        public static GameObject GetPrefabView(string name)
        {
            // For the name "MainView" the load path is "Prefabs/View/MainView".
            GameObject prefabAsset = Resources.Load<GameObject>(DEFAULT_PREFAB_ROOT_PATH + name);
            if (prefabAsset == null)
            {
                // Only this loader logs a miss; all three loaders return null when nothing loads.
                Debug.LogError("No prefab view " + DEFAULT_PREFAB_ROOT_PATH + name);
            }
            return prefabAsset;
        }

        /// <summary>
        /// 通过名称 获取对应的Sprite
        /// </summary>
        public static Sprite GetSprite(string path)
        {
            // The argument may hold subfolders: "Icons/coin" loads "Sprites/Icons/coin".
            path = DEFAULT_SPRITE_PATH + path;
            Sprite sprite = Resources.Load<Sprite>(path);
            return sprite;
        }

        /// <summary>
        /// 通过名称获取粒子组件
        /// </summary>
        public static GameObject GetParticle(string particleName)
        {
            // Only the prefab is loaded; the caller must instantiate it to get a live particle
            // system.
            GameObject particlePrefab = Resources.Load<GameObject>(DEFAULT_PARTICLE_PATH + particleName);
            if (particlePrefab == null)
            {

            }
            return particlePrefab;
        }
    }

}
