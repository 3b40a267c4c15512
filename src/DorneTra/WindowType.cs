namespace DorneTra
{
	/// <summary> The window roots WindowUtil puts views under. </summary>
	public enum WindowType
	{
		Normal,
		PopUp,
		ThreeD
	}
}
