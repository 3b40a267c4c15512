// Stand-in for the MoPub SDK's MoPubBase: the base of the platform classes, with the rewarded networks the game
// names when it starts mediation.
public class MoPubBase
{
    public class RewardedNetwork
    {
        public static readonly RewardedNetwork AdMob = new RewardedNetwork("AdMob");
        public static readonly RewardedNetwork Chartboost = new RewardedNetwork("Chartboost");
        public static readonly RewardedNetwork Facebook = new RewardedNetwork("Facebook");
        public static readonly RewardedNetwork Unity = new RewardedNetwork("Unity");
        public static readonly RewardedNetwork Vungle = new RewardedNetwork("Vungle");

        private readonly string name;

        private RewardedNetwork(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
