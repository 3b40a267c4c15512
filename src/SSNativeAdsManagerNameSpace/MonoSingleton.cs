/*
 * Gives a MonoBehaviour subclass one lazily found instance. On first access it takes whatever
 * FindObjectOfType returns. If several exist, it returns that one as is. If none exist, it reuses
 * or creates a GameObject named after the type, adds the component, and keeps the object across
 * scene loads.
 */
using UnityEngine;

namespace SSNativeAdsManagerNameSpace {
	public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
	{
		protected static T instance;

		public static T Instance {
			get {
				if (MonoSingleton<T>.instance == null) {
					MonoSingleton<T>.instance = UnityEngine.Object.FindObjectOfType<T>();
					
					T[] instances = UnityEngine.Object.FindObjectsOfType<T>();
					
					if (instances.Length > 1) {
						return MonoSingleton<T>.instance;
					}
					
					if (MonoSingleton<T>.instance == null) {
						var name = typeof(T).Name;
						var go = GameObject.Find(name);
						if (go == null) {
							go = new GameObject(name);
						}
						
						MonoSingleton<T>.instance = go.AddComponent<T>();
						DontDestroyOnLoad(go);
					}
				}
				return MonoSingleton<T>.instance;
			}
		}
	}
}
