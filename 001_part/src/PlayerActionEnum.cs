
/// <summary>
/// What the player does for a note; the chart names it by these names.
/// </summary>
public enum PlayerActionEnum
{
	None,
	Tap,
	Left,
	Right,
}
