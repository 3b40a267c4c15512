using System;
using Jalsarix.Network;

/// <summary>
/// LitJsonEncoder
/// Function:
/// Use LitJson that adapts to this framework to convert data. 
/// </summary>
public class LitJsonEncoder : IJsonEncoder
{
	public LitJsonEncoder()
	{
	}

    public T Decode<T>(string json)
    {
        // Both directions go straight to LitJson's JsonMapper, so its type-mapping rules and
        // exceptions apply unchanged.
        return LitJson.JsonMapper.ToObject<T>(json);
    }

    public string Encode(System.Object obj)
    {
        return LitJson.JsonMapper.ToJson(obj);
    }
}
