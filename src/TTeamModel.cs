/*
 * Plain record of a team's ID and name.
 */
using UnityEngine;

public class TTeamModel
{
    public int ID;
    public string Name;
}
