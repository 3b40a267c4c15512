/*
 * Plain record that pairs a skin ID with its SkinName and JPGName strings.
 */
using UnityEngine;

public class TSkinModel 
{
    public int ID;
    public string SkinName;
    public string JPGName;
}
