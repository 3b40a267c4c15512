// Stand-in for the Audience Network SDK's callback delegates, assigned by the game to the ad objects' fields.
namespace AudienceNetwork
{
    public delegate void FBAdCallback();
    public delegate void FBAdErrorCallback(string error);
}
