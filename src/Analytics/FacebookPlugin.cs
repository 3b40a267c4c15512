/*
 * Starts the Facebook SDK with AppConfig's id when Awake is called.
 */
using Facebook.Unity;

public class FacebookPlugin
{
    public void Awake()
    {
        FB.Init(AppConfig.FacebookId);
    }
}
