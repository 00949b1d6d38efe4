using System.IO;

// Uses unified scoring for now, but it could be changed depending on the contents.
// I.e. This exporter makes a CSV file in "Unified Scoring Mode".

public class SongInfoExporter_CSV
{
    /// <summary>
    /// This requires a non-empty onBeatActionSequence whose last entry has the latest beat, because
    /// an empty list throws here.
    /// </summary>
    public static void GetOnBeatActionInfo( SongInfo songInfo, TextWriter writer )
    {
        writer.WriteLine( "scoringUnitSequenceRegion-Begin" );
        
        // The last beat and the maxLoopTime is "The last beat of the song + 1"
        float maxLoopTime = songInfo.onBeatActionSequence[ songInfo.onBeatActionSequence.Count - 1 ].triggerBeatTiming + 1.0f;
        
        // The same value is written twice. A last beat of 127 gives "Unified,128,128".
        writer.WriteLine( "regionParameters,Unified," + maxLoopTime + "," + maxLoopTime );
        
        foreach( OnBeatActionInfo onBeatActionInfo in songInfo.onBeatActionSequence )
        {
            writer.WriteLine( onBeatActionInfo.GetCustomParameterAsString_CSV() );
        }
        writer.WriteLine( "scoringUnitSequenceRegion-End" );
    }
}
