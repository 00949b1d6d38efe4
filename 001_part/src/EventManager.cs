using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the staging directions of the current song on MusicManager's beat clock: each begins on
/// its beat, is updated while active, and ends when it reports finished.
/// </summary>
public class EventManager : MonoBehaviour {

	private MusicManager musicManager;
	private int nextIndex;
	private List<StagingDirection> activeDirections = new List<StagingDirection> ();
	private bool isRunning;

	public void BeginEventSequence ()
	{
		musicManager = GameObject.Find ("MusicManager").GetComponent<MusicManager> ();
		nextIndex = 0;
		activeDirections.Clear ();
		isRunning = true;
	}

	void Update ()
	{
		if (!isRunning) {
			return;
		}
		List<StagingDirection> sequence = musicManager.currentSongInfo.stagingDirectionSequence;
		while (nextIndex < sequence.Count && sequence [nextIndex].triggerBeatTiming <= musicManager.beatCount) {
			StagingDirection direction = (StagingDirection)sequence [nextIndex].GetClone ();
			direction.OnBegin ();
			activeDirections.Add (direction);
			nextIndex++;
		}
		foreach (StagingDirection direction in activeDirections.ToArray ()) {
			direction.Update ();
			if (direction.IsFinished ()) {
				direction.OnEnd ();
				activeDirections.Remove (direction);
			}
		}
	}
}
