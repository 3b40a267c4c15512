namespace Jalsarix.Logger
{
    public enum Loglevels
    {
        Info,
        Error
    }

    public interface ILogger
    {
        Loglevels Level { get; set; }
        void I(string tag, string msg);
        void E(string tag, string msg);
    }

    /// <summary>
    /// Writes to the engine log: I only while Level is Info, E always.
    /// </summary>
    public class DefaultLogger : ILogger
    {
        public Loglevels Level { get; set; }

        public void I(string tag, string msg)
        {
            if (Level <= Loglevels.Info)
            {
                UnityEngine.Debug.Log(tag + " " + msg);
            }
        }

        public void E(string tag, string msg)
        {
            UnityEngine.Debug.LogError(tag + " " + msg);
        }
    }
}
