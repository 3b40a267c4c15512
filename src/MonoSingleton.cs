/// <summary>
/// The global name of the scene singleton; one instance per T, shared with the native-ads one.
/// </summary>
public abstract class MonoSingleton<T> : SSNativeAdsManagerNameSpace.MonoSingleton<T> where T : SSNativeAdsManagerNameSpace.MonoSingleton<T>
{
}
