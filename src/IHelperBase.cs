/// <summary>
/// The bridge to the platform's native plugin. Its answers come back to PlatfromHelper on the
/// "Platform_oc" object: signUpCallback / signErrorCallback, purchaseCallback /
/// PurchaseErrorCallback.
/// </summary>
public interface IHelperBase
{
    void init();

    void signUp();

    void purchaseItem(string productKey, string productId, string price);

    void feedback();

    void reportAppFlyer(string mediaSource);

    string getDeviceId();
}
