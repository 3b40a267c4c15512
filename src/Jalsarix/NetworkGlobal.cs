using Jalsarix.Network;

public delegate void OnSuccess(string response);

public delegate void OnFail(ErrorState state, string msg);

/// <summary>
/// Builds a request URI: the server address, then the path, then the query.
/// </summary>
public class UriBuilder
{
    private string address;
    private string path = string.Empty;
    private string query = string.Empty;

    public UriBuilder(string address)
    {
        this.address = address.TrimEnd('/');
    }

    public UriBuilder Path(string p)
    {
        path += p;
        return this;
    }

    public UriBuilder Query(string key, string value)
    {
        query += (query.Length == 0 ? "?" : "&") + System.Uri.EscapeDataString(key) + "=" + System.Uri.EscapeDataString(value);
        return this;
    }

    /// <summary>
    /// Signs the body: its SHA-256 digest (lower-case hex of the UTF-8 bytes) goes into the query
    /// as "sign", and the server refuses a body that does not match it.
    /// </summary>
    public UriBuilder Sign(string body)
    {
        byte[] digest = System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(body));
        return Query("sign", System.Convert.ToHexString(digest).ToLowerInvariant());
    }

    public System.Uri Uri
    {
        get { return new System.Uri(address + path + query); }
    }
}
