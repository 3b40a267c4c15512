/*
 * Lazily creates one shared instance of T on first access. The lock makes concurrent first
 * accesses build only one. OnStart is an empty virtual hook.
 */
namespace SSNativeAdsManagerNameSpace {
    public class Singleton<T> where T:new()
    {
        private static object _lock = new object();

        private static T _instance = default(T);

        public static T Instance
        {
            get
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new T();
                    }
                    return _instance;
                }
            }
        }

        public virtual void OnStart()
        {

        }
    }
}
