/*
 * Base for beat-timed song elements: holds the trigger beat, lets subclasses parse extra
 * parameters, and clones itself by shallow copy.
 */
using System.Xml;
using System.Xml.Schema;


public abstract class MusicalElement
{
    // beat base triggering
	public float triggerBeatTiming;
	
	
	public virtual void ReadCustomParameterFromString( string[] parameters ){}
	
	
	public virtual MusicalElement GetClone()
	{
		MusicalElement clone = this.MemberwiseClone() as MusicalElement;
		return (clone);
	}
	
	
	public System.Xml.Schema.XmlSchema GetSchema()
	{
		return (null);
	}
}
