/*
 * Drives the game's phases as a string state machine. Update polls the music manager each frame:
 * Startup moves to Play once music has loaded, and Play moves to clear, to a continue prompt or to
 * Pause. Pause returns to Play after a frame-counted countdown, or goes on to GameOver. SetPhase
 * runs each phase's entry work, such as swapping GUI roots from guiList, loading song info and
 * starting the event, scoring and visualization sequences, and then records the new phase. Both
 * rely on the managers found in Start.
 */
using UnityEngine;
using System.Collections.Generic;

using System.IO;
using System.Text;

public class PhaseManager : MonoBehaviour
{
	/// <summary>
	/// GUI roots switched on and off by name; a name passed to ActivateGUI must match an entry's
	/// GameObject name exactly.
	/// </summary>
	public GameObject[] guiList;
	string m_currentPhase = "Startup";

	MusicManager m_musicManager;
	ScoringManager m_scoringManager;

	

	public string currentPhase {
		get {
			return (m_currentPhase);
		}
	}
	
	// Use this for initialization
	void Start()
	{
		// Both objects must exist in the scene under these names, since Update and SetPhase use
		// the results without null checks.
		m_musicManager = GameObject.Find("MusicManager").GetComponent<MusicManager>();
		m_scoringManager = GameObject.Find("ScoringManager").GetComponent<ScoringManager>();
	}
	
	/// <summary>
	/// Frames counted during the resume countdown; it is reset to 0 on entering Pause and on every
	/// paused or game-over frame.
	/// </summary>
	private float count = 0;
	
	// Update is called once per frame
	void Update()
	{
		// Phases with no case here ("GameOver", "GameClear", "DevelopmentMode") do nothing per
		// frame; only SetPhase moves them on.
		switch (currentPhase) 
		{
			case "Startup":
			// Stays in Startup, checking again each frame, until the music manager reports its
			// music as loaded.
			if( m_musicManager.m_musicLoaded ){
				SetPhase( "Play" );
			}
			break;
			
		case "Play":
		{
			if( m_musicManager.IsFinished() )
			{
				OnPlayGUI onPlayGUI = GameObject.Find("OnPlayGUI").GetComponent<OnPlayGUI>();
				var player = GameObject.FindGameObjectWithTag("Player").GetComponent<Animation>();
				player.Stop();
				
				
				// Reaching the clear norm by song end clears the live; otherwise the continue
				// prompt is shown.
				if(onPlayGUI.isBorder) {
					Debug.Log("clear");
					SetPhase("GameClear");
				}else{
					ActivateGUI("ShowContinueGUI");
					// タイトルの表示位置修正
					GameObject title = GameObject.Find("NaviPause");
					title.transform.localPosition = new Vector3(0, 0, title.transform.localPosition.z);
					
					
					// メッセージセット
					GameObject.Find("Title_Continue").GetComponent<UILabel>().text = "クリアノルマ未達成です" +
																					 "\nアイドロップを１つ消費して" +
																					 "\nコンティニューしますか？" +
																					 "\n（現在の所持数　" + DataManager.myUser.gold + "個）";
					// 消費ラベルの消去
					GameObject.Find("WarningContinue").GetComponent<UILabel>().enabled = false;
					
					// As at HP 0: giving up goes on to GameOver, continuing restarts the live.
					m_musicManager.isGameOver = true;
					// With isGameOver set, the Pause case never runs the resume countdown; once
					// the music manager stops reporting a pause, it moves to GameOver instead.
					m_musicManager.pushPauseButton();
					SetPhase("Pause");
				}
				
			}
			else if( m_musicManager.IsPause() )
			{
				SetPhase( "Pause" );
			}
		}
		break;

		case "Pause":
			// Outside debug mode the clear button is hidden again on each paused frame it is
			// found.
			if( DataManager.isDebug == false && GameObject.Find("Button_clear") != null ){
				GameObject.Find("Button_clear").SetActive(false);
			}
			if( m_musicManager.IsPause() == false && m_musicManager.isGameOver == false)
			{
				// The countdown runs in frames, so its real length depends on frame rate:
				// count_001 shows at frame 1, count_002 over 61-120, count_003 over 121-180,
				// count_004 over 181-240, and play resumes at 241.
				count ++;
				
				if( count == 1 ){
					// The yes and no buttons stay disabled for the whole countdown so it can't be
					// interrupted.
					GameObject.Find("Button_yes").GetComponent<UIButton>().isEnabled = false;
					GameObject.Find("Button_no").GetComponent<UIButton>().isEnabled = false;
					
					GameObject.Find("CountDownSprite").GetComponent<UISprite>().enabled = true;
					GameObject.Find("CountDownSprite").GetComponent<UISprite>().spriteName = "count_001";
					GameObject.Find("CountDownSprite").GetComponent<UISprite>().MakePixelPerfect();
				}else if( count > 240 ){
					GameObject.Find("Button_yes").GetComponent<UIButton>().isEnabled = true;
					GameObject.Find("Button_no").GetComponent<UIButton>().isEnabled = true;
					
					GameObject.Find("CountDownSprite").GetComponent<UISprite>().enabled = false;
					if(GameObject.Find("ShowPauseGUI") != null){
						GameObject.Find("ShowPauseGUI").SetActive(false);
					}
					if( GameObject.Find("ShowContinueGUI") != null){
						GameObject.Find("ShowContinueGUI").SetActive(false);
					}
					
					// Sets the phase directly rather than through SetPhase, so Play's entry work
					// (GUI swap, song info load, starting sequences) is not run again on resume.
					m_currentPhase = "Play";
					GameObject.Find("StopButton").GetComponent<UIButton>().isEnabled = true;
					m_musicManager.audioSource.Play();
					Time.timeScale = 1.0f;
				}else if( count > 180 ){
					GameObject.Find("CountDownSprite").GetComponent<UISprite>().spriteName = "count_004";
					GameObject.Find("CountDownSprite").GetComponent<UISprite>().MakePixelPerfect();;
				}else if( count > 120 ){
					GameObject.Find("CountDownSprite").GetComponent<UISprite>().spriteName = "count_003";
					GameObject.Find("CountDownSprite").GetComponent<UISprite>().MakePixelPerfect();;
				}else if( count > 60 ){
					GameObject.Find("CountDownSprite").GetComponent<UISprite>().spriteName = "count_002";
					GameObject.Find("CountDownSprite").GetComponent<UISprite>().MakePixelPerfect();;
				}
			}
			else{
				// Resetting here means any new pause restarts the countdown from frame 1.
				count = 0;
				if( m_musicManager.IsPause() == false && m_musicManager.isGameOver )
				{
					SetPhase( "GameOver" );
					Time.timeScale = 1.0f;
				}
			}
		break;
		

		}
		
	}
	
	
	/// <summary>
	/// Runs the entry actions for nextPhase, then stores it; unknown names are logged but still
	/// stored. "Restart" changes scene after resetting time scale.
	/// </summary>
	public void SetPhase( string nextPhase )
	{
		
		switch (nextPhase)
		{
		case "Play":
		{
			//	change gui
			DeactiveateAllGUI();
			ActivateGUI("OnPlayGUI");

			//  SongInfo
			{
				// Song info is rebuilt from the music manager's CSV asset, decoded as UTF-8, and
				// must be set before the event, scoring and visualization sequences begin.
				StringReader reader = new StringReader(Encoding.UTF8.GetString(m_musicManager.songInfoCSV.bytes));

				SongInfo songInfo = new SongInfo();
				SongInfoLoader loader = new SongInfoLoader() { songInfo = songInfo };

				loader.ReadCSV(reader, false);
				m_musicManager.currentSongInfo = songInfo;
			}


			GameObject.Find("EventManager").GetComponent<EventManager>().BeginEventSequence();
			m_scoringManager.BeginScoringSequence();
			OnPlayGUI onPlayGUI = GameObject.Find("OnPlayGUI").GetComponent<OnPlayGUI>();
			onPlayGUI.BeginVisualization();
			onPlayGUI.isDevelopmentMode = false;
		}
			break;
			
		case "DevelopmentMode":
		{
			//	change gui
			DeactiveateAllGUI();
			ActivateGUI("DevelopmentModeGUI");
			ActivateGUI("OnPlayGUI");
			
			//  SongInfo
			{
				StringReader reader = new StringReader(Encoding.UTF8.GetString(m_musicManager.songInfoCSV.bytes));
				
				SongInfo songInfo = new SongInfo();
				SongInfoLoader loader = new SongInfoLoader() { songInfo = songInfo };
				
				loader.ReadCSV(reader, false);
				m_musicManager.currentSongInfo = songInfo;
			}
			
			
			// Only development mode starts the audience waves and plays the music from the start
			// here.
			var audiences = GameObject.FindGameObjectsWithTag("Audience");
			foreach (var audience in audiences)
			{
				audience.GetComponent<SimpleActionMotor>().isWaveBegin = true;
			}
			GameObject.Find("EventManager").GetComponent<EventManager>().BeginEventSequence();
			m_scoringManager.BeginScoringSequence();
			OnPlayGUI onPlayGUI = GameObject.Find("OnPlayGUI").GetComponent<OnPlayGUI>();
			onPlayGUI.BeginVisualization();
			onPlayGUI.isDevelopmentMode = true;
			GameObject.Find("DevelopmentModeGUI").GetComponent<DevelopmentModeGUI>().BeginVisualization();
			m_musicManager.PlayMusicFromStart();
		}
			break;
			
		case "GameOver":
		{
				var player = GameObject.FindGameObjectWithTag("Player").GetComponent<Animation>();
				player.Stop();
				
				OnPlayGUI onPlayGUI = GameObject.Find("OnPlayGUI").GetComponent<OnPlayGUI>();
				DeactiveateAllGUI();
				ActivateGUI("ShowGameOverGUI");
				
				// The norm message when the song ended below the norm, the HP message when HP ran out.
				if(onPlayGUI.stamina > 0f){
					GameObject.Find("Label_gameOver").transform.FindChild("message").GetComponent<UILabel>().text = "クリアノルマを達成できないとライブ失敗！" +
																												"\nスカウトや特訓でグループを強化して" +
																												"\n再挑戦しよう！";
				}else{
					GameObject.Find("Label_gameOver").transform.FindChild("message").GetComponent<UILabel>().text = "HPが0になるとライブ失敗！" +
																												"\nスカウトや特訓でグループを強化して" +
																												"\n再挑戦しよう！";
				}
		}	
			break;
			
		case "GameClear":
			GameObject.Find ("OnPlayGUI").SendMessage ("setSkillValue", true);
				
			var player2 = GameObject.FindGameObjectWithTag("Player").GetComponent<Animation>();
			player2.Stop();
			DeactiveateAllGUI();
			ActivateGUI("ShowResultGUI");
			
			// Replaces the shared iTween path table with an empty one.
			iTweenPath.paths = new Dictionary<string,iTweenPath>();
			
			break;
			
		case "Pause":
			// Starts the resume countdown from zero for this pause.
			count = 0;
			break;
			
		case "Restart":
			Time.timeScale = 1.0f;
			SceneManager.changeScene(SceneManager.GAME);
			break;
			
		default:
			Debug.LogError("unknown phase: " + nextPhase);
			break;
		}
		
		m_currentPhase = nextPhase;
	}
	
	
	void DeactiveateAllGUI()
	{
		// Turns off every entry in guiList.
		foreach( GameObject gui in guiList ){
			gui.active = false;
		}
	}
	
	void ActivateGUI( string guiName )
	{
		// Turns on every entry with this name; no match does nothing, and duplicates are all
		// turned on.
		foreach( GameObject gui in guiList ){
			if( gui.name == guiName )
				gui.active = true;
		}
	}
}
