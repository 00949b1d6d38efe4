/*
 * A beat-timed song region with a name, beat length and repeat position.
 */
using System.Xml.Schema;




public class SequenceRegion : MusicalElement
{
	public float totalBeatCount;
	public string name;
	public float repeatPosition;
}
