namespace GiftFireHoseNetwork {
    /// <summary>
    /// Base of every request body; its public fields are what is sent.
    /// </summary>
    public class GiftFireHoseAPIInput {
    }
}
