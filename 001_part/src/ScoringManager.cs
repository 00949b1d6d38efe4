using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Judges taps against the notes of the current song on MusicManager's beat clock. A tap within
/// EXCELLENT_RANGE beats of a note is excellent, within GREAT_RANGE great, within GOOD_RANGE good;
/// a note whose good range passes without a tap is a miss. temper rises with hits and falls with
/// misses.
/// </summary>
public class ScoringManager : MonoBehaviour {

	public const float EXCELLENT_RANGE = 0.1f;
	public const float GREAT_RANGE = 0.2f;
	public const float GOOD_RANGE = 0.35f;

	public enum Judgement { None, Excellent, Great, Good, Miss }

	public static float temperThreshold = 0.5f;

	public int count_excellent;
	public int count_great;
	public int count_good;
	public int count_miss;
	public int combo;
	public int maxcombo;
	public float temper;

	private MusicManager musicManager;
	private List<OnBeatActionInfo> notes;
	private int nextNote;

	public int nextNoteIndex {
		get { return nextNote; }
	}

	public void BeginScoringSequence ()
	{
		musicManager = GameObject.Find ("MusicManager").GetComponent<MusicManager> ();
		notes = musicManager.currentSongInfo.onBeatActionSequence;
		nextNote = 0;
		count_excellent = count_great = count_good = count_miss = 0;
		combo = maxcombo = 0;
		temper = 0f;
	}

	public bool isFinished {
		get { return notes != null && nextNote >= notes.Count; }
	}

	// 次のノーツに対するタップを判定する
	public Judgement Tap ()
	{
		if (isFinished) {
			return Judgement.None;
		}
		float gap = Mathf.Abs (musicManager.beatCount - notes [nextNote].triggerBeatTiming);
		if (gap > GOOD_RANGE) {
			return Judgement.None;
		}
		nextNote++;
		Judgement judgement = gap <= EXCELLENT_RANGE ? Judgement.Excellent : gap <= GREAT_RANGE ? Judgement.Great : Judgement.Good;
		if (judgement == Judgement.Excellent) {
			count_excellent++;
		} else if (judgement == Judgement.Great) {
			count_great++;
		} else {
			count_good++;
		}
		combo++;
		maxcombo = Mathf.Max (maxcombo, combo);
		temper = Mathf.Clamp01 (temper + 0.05f);
		return judgement;
	}

	// 判定範囲を過ぎたノーツをミスにする
	public int CountMisses ()
	{
		int misses = 0;
		while (!isFinished && musicManager.beatCount - notes [nextNote].triggerBeatTiming > GOOD_RANGE) {
			nextNote++;
			misses++;
			count_miss++;
			combo = 0;
			temper = Mathf.Clamp01 (temper - 0.1f);
		}
		return misses;
	}
}
