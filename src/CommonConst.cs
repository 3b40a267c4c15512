/// <summary>
/// Shared constants for the escape key name, the normal time scale and connection states.
/// </summary>
public class CommonConst
{
    public const string KEY_CODE_ESCAPE = "escape";
    public const float DEFAULT_TIME_SCALE = 1.0f;
    public const int CONNECT_HOLD = 0;
    public const int CONNECT_SUCCESS = 1;
    public const int CONNECT_FAIL = -1;
}
