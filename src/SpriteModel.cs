/*
 * Editor-creatable asset that holds a single Sprite value.
 */
using UnityEngine;
[CreateAssetMenu(menuName = "Variable/Sprite")]
public class SpriteModel : ScriptableObject
{
    public Sprite Value;
}
