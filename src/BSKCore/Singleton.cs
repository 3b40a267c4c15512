namespace BSKCore
{
	/// <summary> The global Singleton under this namespace: the same instance per T. </summary>
	public class Singleton<T> : global::Singleton<T> where T : new()
	{
	}

	/// <summary> The global MonoSingleton under this namespace. </summary>
	public abstract class MonoSingleton<T> : global::MonoSingleton<T> where T : SSNativeAdsManagerNameSpace.MonoSingleton<T>
	{
	}
}
