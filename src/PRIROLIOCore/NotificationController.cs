namespace PRIROLIOCore
{
	/// <summary> The same bus under this namespace; it shares BSKCore's listeners. </summary>
	public class NotificationController : BSKCore.NotificationController
	{
	}
}
