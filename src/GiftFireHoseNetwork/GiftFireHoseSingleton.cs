namespace GiftFireHoseNetwork.Utils {
    /// <summary>
    /// Lazily created shared instance of a plain GiftFireHose helper class.
    /// </summary>
    public class GiftFireHoseSingleton<T> where T : new() {
        private static T instance;

        public static T Instance {
            get {
                if (instance == null) {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
