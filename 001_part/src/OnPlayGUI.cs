using System.Collections.Generic;
using UnityEngine;
using idol.entity;

/// <summary>
/// The play screen: taps (or auto-play when DataManager.isAutoPlay) are judged by ScoringManager
/// and turned into score, shown in "Value_Score", HP (stamina) from the battle's bar values and
/// the members' skill charge. isBorder tells whether the score has reached the battle's
/// borderScore. At HP 0 the game is over and the continue prompt shows.
/// </summary>
public class OnPlayGUI : MonoBehaviour {

	public const float MAX_STAMINA = 100f;
	public const int MEMBER_SIZE = 5;

	public bool isBorder;
	public bool isDevelopmentMode;
	public UILabel motionTime;
	public float stamina;
	public long score;
	public float seekBeat;
	public List<float> skillValueList = new List<float> ();

	private MusicManager musicManager;
	private ScoringManager scoringManager;
	private Battle battle;
	private bool isVisualizing;

	public void BeginVisualization ()
	{
		musicManager = GameObject.Find ("MusicManager").GetComponent<MusicManager> ();
		scoringManager = GameObject.Find ("ScoringManager").GetComponent<ScoringManager> ();
		battle = DataManager.selectedLive.battleList [DataManager.playingBattleCount];
		skillValueList = new List<float> (DataManager.skillValueList);
		score = 0;
		stamina = MAX_STAMINA;
		isBorder = battle.borderScore <= 0;
		showScore ();
		isVisualizing = true;
	}

	void Update ()
	{
		if (!isVisualizing || musicManager.IsPause () || musicManager.isGameOver || !musicManager.IsPlaying ()) {
			return;
		}
		if (DataManager.isAutoPlay) {
			while (!scoringManager.isFinished && musicManager.currentSongInfo.onBeatActionSequence [scoringManager.nextNoteIndex].triggerBeatTiming <= musicManager.beatCount) {
				Tap ();
			}
		} else if (Input.GetMouseButtonDown (0)) {
			Tap ();
		}
		stamina -= scoringManager.CountMisses () * (float)battle.barMissValue;
		stamina -= (float)battle.barSecValue * Time.deltaTime;
		if (stamina <= 0f) {
			stamina = 0f;
			gameOver ();
		}
	}

	public void Tap ()
	{
		ScoringManager.Judgement judgement = scoringManager.Tap ();
		if (judgement == ScoringManager.Judgement.None) {
			return;
		}
		double rate = judgement == ScoringManager.Judgement.Excellent ? 1.0 : judgement == ScoringManager.Judgement.Great ? 0.7 : 0.4;
		// In whole numbers, as a disc of 1300 at 0.7 in floating point would give 909.
		long disc = (long)battle.discScore;
		score += judgement == ScoringManager.Judgement.Excellent ? disc : judgement == ScoringManager.Judgement.Great ? disc * 7 / 10 : disc * 4 / 10;
		isBorder = score >= battle.borderScore;
		stamina = Mathf.Min (MAX_STAMINA, stamina + (float)battle.barUpValue);
		for (int i = 0; i < skillValueList.Count; i++) {
			skillValueList [i] += (float)(battle.diskCharge * rate);
		}
		showScore ();
	}

	private void showScore ()
	{
		GameObject.Find ("Value_Score").GetComponent<UILabel> ().text = score.ToString ();
	}

	// HPが0になったらコンティニュー確認
	private void gameOver ()
	{
		musicManager.isGameOver = true;
		musicManager.pushPauseButton ();
		GameObject.Find ("PhaseManager").SendMessage ("ActivateGUI", "ShowContinueGUI");
		GameObject.Find ("Title_Continue").GetComponent<UILabel> ().text = "HPが0になりました" +
																		 "\nアイドロップを１つ消費して" +
																		 "\nコンティニューしますか？" +
																		 "\n（現在の所持数　" + DataManager.myUser.gold + "個）";
		GameObject.Find ("WarningContinue").GetComponent<UILabel> ().enabled = false;
	}

	public void Seek (float beatCount)
	{
		seekBeat = beatCount;
	}

	public void recoverAllStamina ()
	{
		stamina = MAX_STAMINA;
	}

	// 次のバトルへスキルの溜めを引き継ぐ
	public void setSkillValue (bool isKeep)
	{
		DataManager.skillValueList = isKeep ? new List<float> (skillValueList) : new List<float> (new float[MEMBER_SIZE]);
	}
}
