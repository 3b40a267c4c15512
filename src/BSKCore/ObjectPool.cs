namespace BSKCore
{
	/// <summary> The pool that IPoolItem's spawn and despawn calls name. </summary>
	public class ObjectPool<T>
	{
	}
}
