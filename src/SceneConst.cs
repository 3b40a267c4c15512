/*
 * Defines three scene names as compile-time string constants in one place.
 */
using UnityEngine;

public class SceneConst
{
    public const string MAIN_SCENE = "Main";
    public const string MENU_SCENE = "Menu";
    public const string INIT_SCENE = "Init";
}
