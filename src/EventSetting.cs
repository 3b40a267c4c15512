/*
 * Holds one icon per event type and maps a type number to its icon: 0 is CrazyHoop, 1 Classic, 2
 * StarEater and 3 Combo.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "Config/EventConfig")]
public class EventSetting : ScriptableObject
{
    public Sprite ClassicEventIcon;
    public Sprite CrazyHoopEventIcon;
    public Sprite StarEaterEventIcon;
    public Sprite ComboEventIcon;

    public Sprite CurrentEventIcon(int eventType)
    {
        switch (eventType)
        {
            case 1:
                return ClassicEventIcon;
            case 3:
                return ComboEventIcon;
            case 0:
                return CrazyHoopEventIcon;
            case 2:
                return StarEaterEventIcon;
            // Any other number, including a negative one, falls back to the Classic icon.
            default:
                return ClassicEventIcon;
        }
    }
}
