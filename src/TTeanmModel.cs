using UnityEngine;

/// <summary>
/// Table row holding a team id and name.
/// </summary>
public class TTeanmModel
{
    public int ID;
    public string Name;
}
