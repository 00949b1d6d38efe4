/*
 * Holds one song's beat-action and staging sequences with its tempo settings; fields start empty
 * or at defaults.
 */
using System.Collections.Generic;

public class SongInfo 
{
    // OnBeat関連.
    public List<OnBeatActionInfo> onBeatActionSequence = new List<OnBeatActionInfo>();

    // 演出情報
    public List<StagingDirection> stagingDirectionSequence = new List<StagingDirection>();
    public List<SequenceRegion> onBeatActionRegionSequence = new List<SequenceRegion>();

    /// <summary>
    /// Defaults mean 120 beats per minute, so a 4-beat bar lasts 2 seconds.
    /// </summary>
    public float beatPerSecond = 2.0f;
    public float beatPerBar = 4.0f;

    public string songName = "None";
    public float discSpeed = 5.5f;
}
