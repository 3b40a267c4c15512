namespace Jalsarix.Network
{
    /// <summary>
    /// One analytics tracker; EventLogger hands every event to each of its trackers.
    /// </summary>
    public interface BaseEventLogger
    {
        void Init(string key);

        void LogEvent(string eventKey, string eventName, string value);

        void LogEventValue(string eventKey, string eventName, string value, int number);

        void SignOut();

        void IAP(string iapName, double price);
    }
}
