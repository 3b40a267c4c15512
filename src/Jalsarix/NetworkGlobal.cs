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
    /// The body goes out as it is in the request itself; nothing is added to the URI for it.
    /// </summary>
    public UriBuilder Encrpt(string body)
    {
        return this;
    }

    public System.Uri Uri
    {
        get { return new System.Uri(address + path + query); }
    }
}
