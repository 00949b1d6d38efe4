
/// <summary>
/// The kinds of staging direction a chart can hold; the chart names them by these names.
/// </summary>
public enum StagingDirectionEnum
{
	None,
	FireBlast,
	LightShuffle,
	LightFade,
	SetBandMemberAction,
	SetBandMemberDefaultAnimation,
	Applause,
	FireWorks,
	Item,
	LightFlash,
	Bubbles,
	Eye,
	Mouth,
	CameraPosition,
}
