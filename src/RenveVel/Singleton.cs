namespace RenveVel
{
    /// <summary> The global Singleton under this namespace: the same instance per T. </summary>
    public class Singleton<T> : global::Singleton<T> where T : new()
    {
    }
}
