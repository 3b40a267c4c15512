// Stand-in for the Vungle plugin's Vungle class: the game only tells it when the app pauses and resumes.
using UnityEngine;

public static class Vungle
{
    public static void onPause()
    {
        Debug.Log("Vungle onPause");
    }

    public static void onResume()
    {
        Debug.Log("Vungle onResume");
    }
}
