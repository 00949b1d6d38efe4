/*
 * A beat-timed element for one player action with several action options; only its timing and
 * action type are written out as a CSV row.
 */
using System.Xml.Schema;


public class OnBeatActionInfo : MusicalElement
{
    // type options
    public PlayerActionEnum playerActionType;
    public int line_number;
    public int strength;
    public MakerTypeEnum type;
    public PlayerActionEnum direction;
    public PlayerActionEnum position;
    public MakerTypeEnum element;
    public float skill;

	public string GetCustomParameterAsString_CSV()
	{
		return ("SingleShot," + triggerBeatTiming.ToString() + "," + playerActionType.ToString());
	}
}
