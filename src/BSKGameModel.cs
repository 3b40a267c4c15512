/// <summary>
/// The game mode. None must stay 0: UserDataManager reads an unset field as None. Game records
/// are saved with this value, so the order stays as it is.
/// </summary>
public enum BSKGameModel
{
	None,
	Classic,
	PvP,
	Guide,
	Challenge,
	Adventure,
	Event
}
