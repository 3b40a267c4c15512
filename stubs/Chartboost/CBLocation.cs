// Stand-in for the Chartboost SDK's CBLocation: the named places an ad is cached and shown for.
namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation GameOver = new CBLocation("Game Over");
        public static readonly CBLocation LevelComplete = new CBLocation("Level Complete");

        private readonly string name;

        private CBLocation(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    // Stand-in for the Chartboost SDK's CBImpressionError: why a load failed.
    public enum CBImpressionError
    {
        NoAdFound
    }
}
