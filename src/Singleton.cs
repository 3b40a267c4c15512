/// <summary>
/// Lazily creates one T per closed generic type on the first read of Instance. Every read takes the
/// lock, so creation happens only once across threads. T needs a parameterless constructor.
/// </summary>
public class Singleton<T> where T : new()
{
    private static object _lock = new object();
    private static T _instance = default(T);

    public Singleton() { }

    public static T Instance
    {
        get
        {
            lock(_lock)
            {
                if (null != _instance)
                {
                    return _instance;
                }

                _instance = new T();
                return _instance;
            }
            
        }
    }

    public virtual void OnStart()
    {

    }

} 
