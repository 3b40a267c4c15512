/*
 * BSKCore's name for the global Notification: a subclass adding no members.
 */
namespace BSKCore
{
	public class Notification : global::Notification
	{
	}
}
