/// <summary> Names of the children the save-me dialog looks up. </summary>
public static class UIConstant
{
    public const string BtnContinue = "BtnContinue";
    public const string BtnWatchAds = "BtnWatchAds";
    public const string TimeSlider = "TimeSlider";
}
