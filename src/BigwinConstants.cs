/*
 * Holds string values under animation-related names as public static fields, which any code can
 * read or reassign.
 */
using UnityEngine;

public static class BigwinConstants
{
	public static string AnimationSeal = "start";
	public static string AnimationReset = "reset"; 
	public static string AnimationChestZoom = "chestZoom";
	public static string AnimationChestOut = "chestOut";
	public static string AnimationChestShake = "chestShake";
}
