/*
 * Drives one stage of a rhythm play. On scene start it fetches the performer model, its motion,
 * the stage set and the song bundle in a chain of coroutines, each started by the one before, and
 * counts each finished step on a LoadingManager. When the model-and-motion flag and the music flag
 * are both set, Update prepares the cut-in. After PlayMusicFromStandby or endTutorialNaviStart
 * sets m_musicLoaded, Update runs a countdown, starts audio and animation together, and turns
 * audio time into a beat count that other objects read through the properties. Pause, continue and
 * stage-finish handlers react to buttons and to StageResponse results by changing shared flags,
 * moving the pause panel and switching phase or scene.
 */
using System.Collections;
using System;
using System.IO;

using UnityEngine;
using idol.master;
using idol.request.stage;
using idol.util;




public class MusicManager : MonoBehaviour {
  
	/// <summary>
	/// Tempo data for the current song. It is assigned only from outside, through currentSongInfo.
	/// Until it is set, both beat tracking and the countdown in Update stay idle.
	/// </summary>
	private SongInfo m_currentSongInfo;
	/// <summary>
	/// Recorded by PlayMusicFromStart only in debug mode, so that Update can print its time to the
	/// debug motion label.
	/// </summary>
	public AnimationState playerState;
	private AudioSource m_audioSource;
	/// <summary>
	/// Beat position for the current frame. While playing it is audio time times beatPerSecond;
	/// during the countdown before play it is negative.
	/// </summary>
	private float m_beatCountFromStart;
	/// <summary>
	/// Beat position from the frame before. Update copies the old value in before computing the new
	/// one, and Seek sets both to the same value.
	/// </summary>
	private float m_previousBeatCountFromStart;
	/// <summary>
	/// True when audio was playing on the last Update. The finish test looks only at the first
	/// non-playing frame that follows playing frames.
	/// </summary>
	private bool m_isPlayPreviousFrame;
	/// <summary>
	/// Set by Update once the clip stops at its start or end after playing, and cleared by
	/// PlayMusicFromStart. It can also be written through setIsFinished. onCompleteContinue picks
	/// the Restart phase when it is set.
	/// </summary>
	private bool m_musicFinished;
	private bool m_musicPause;
	public OnPlayGUI m_onPlayGUI;
	/// <summary>
	/// Gate for the whole play loop in Update and for IsPlaying. It is set only by
	/// PlayMusicFromStandby outside tutorial battles, or by endTutorialNaviStart.
	/// </summary>
	public bool m_musicLoaded;
	/// <summary>
	/// Set in DownloadMotion, so it means the model and its motion are both in place, not the model
	/// alone.
	/// </summary>
	private bool isDownloadModel;
	/// <summary>
	/// Set after the song bundle has loaded, and in edit-score mode only after both external files
	/// have also loaded. Together with isDownloadModel it triggers Update's one-time setup.
	/// </summary>
	private bool isDownloadMusic;
	public TextAsset songInfoCSV;
	public TextAsset songInfoCSV_OnBeatAction_Plane;
	public TextAsset songInfoCSV_Staging;
	/// <summary>
	/// Seconds relative to music start. Awake sets it to -3, and Update counts it up while not
	/// paused, starting the music once it passes zero.
	/// </summary>
	public float countdownTime;
	/// <summary>
	/// True once the countdown has started the music. pushPauseButton does nothing until then, and
	/// PlayMusicFromStandby and endTutorialNaviStart reset it to false.
	/// </summary>
	public bool isStandby;
	public float pauseCount;
	private GameObject menuObj;
	public GameObject menuManager;
	public bool isGameOver;

	/// <summary>
	/// Responses for the external score and staging files fetched in edit-score mode by scoreLoad
	/// and stagingLoad.
	/// </summary>
	public WWW editScore;
	public WWW editStaging;



//次のビート番号
	public float beatCountFromStart
	{
		  get { return m_beatCountFromStart; }
	}

	/// <summary>
	/// Returns the same field as beatCountFromStart under a second name.
	/// </summary>
	public float beatCount
	{
		  get { return m_beatCountFromStart; }
	}

//前フレームでのビート番号
	public float previousBeatCountFromStart
	{
		  get { return m_previousBeatCountFromStart; }
	}

	public float previousBeatCount
	{
		  get { return m_previousBeatCountFromStart; }
	}
	
//AudioSourceの参照を返すだけ	
	public AudioSource audioSource
	{
		get { return this.m_audioSource; }
	}

//曲の長さ
	public float length
	{
		  // Song length in beats, not seconds: clip seconds times beatPerSecond. A 120 s clip at 2
		  // beats per second gives 240. Both a clip and currentSongInfo must be set before reading
		  // it.
		  get{ return this.m_audioSource.clip.length * this.m_currentSongInfo.beatPerSecond; }
	}

	public SongInfo currentSongInfo
	{
		get { return m_currentSongInfo; }
		set { m_currentSongInfo = value; }
	}

	/// <summary>
	/// Keeps the scene hidden during loading: the camera and menu are switched off here and only
	/// switched back on in PlayMusicFromStandby. The countdown is primed to three seconds before
	/// music start.
	/// </summary>
	void Awake () {

        GameObject.Find("Camera").GetComponent<Camera>().enabled = false;

		menuObj = GameObject.Find ("Menu");
		menuObj.SetActive (false);
		Application.targetFrameRate = 60;
        isDownloadModel = false;
        isDownloadMusic = false;
        m_musicLoaded = false;

		countdownTime = -3;
	}

	void Start () {

		// The AudioSource lives on the SceneManager object. It is stopped so nothing sounds before
		// PlayMusicFromStart.
		m_audioSource =  GameObject.Find("SceneManager").GetComponent<AudioSource>();
		m_audioSource.Stop();
		
		// The in-play GUI is the first entry of PhaseManager's guiList. Update sends it Seek
		// during the countdown, and onCompleteContinue sends it recoverAllStamina.
		this.m_onPlayGUI = GameObject.Find ("PhaseManager").GetComponent<PhaseManager> ().guiList [0].GetComponent<OnPlayGUI>();

		// Holds the LoadingProgressBar object whose LoadingManager counts finished steps in
		// endCount.
		menuManager = GameObject.Find("LoadingProgressBar");
		//楽曲・モデル・背景をDL
		string modelName 			= DataManager.masterResourceMap[(long)(DataManager.selectedLive.battleList[DataManager.playingBattleCount].modelId)].resourcePath;
		int modelVersion 			= DataManager.masterResourceMap[(long)(DataManager.selectedLive.battleList[DataManager.playingBattleCount].modelId)].masterVersion;
		
		//デバッグモードの場合
		//パスを替える
		if(DataManager.isDebug){
			// Debug mode replaces the path with one stored in PlayerPrefs under Model, while the
			// version still comes from the table.
			modelName = PlayerPrefs.GetString ("Model");
		}

		if(GameObject.Find("LoadingProgressBar") != null){
			menuManager.GetComponent<LoadingManager>().isAssetbundle = true;
			}
		// Four steps are expected: model, motion, stage, and either music or, in edit-score mode,
		// the staging file. Each of them increments endCount once.
		menuManager.GetComponent<LoadingManager>().setLoadiong(4);
				
		try{
			// The download chain starts only when getAssetBundle returns no bundle for this URL
			// and version. Each later coroutine is started by the previous one after its own asset
			// is placed.
			AssetBundle bundleModel = AssetBundleManager.getAssetBundle(DataManager.AssetbundleBaseURL + modelName, modelVersion);
			if(!bundleModel)StartCoroutine(DownloadModel(DataManager.AssetbundleBaseURL + modelName, modelVersion, bundleModel));
			
			}catch{
			// An exception here shows an error naming the model id and returns to the main scene.
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました:" + 
				DataManager.selectedLive.battleList[DataManager.playingBattleCount].modelId);
				SceneManager.changeScene(SceneManager.MAIN);
			
		}
			
	}



	private IEnumerator DownloadModel(string url, int version, AssetBundle bundle){
	
		// Waits for the download, then reads the bundle back from AssetBundleManager; that result
		// replaces the bundle argument.
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle (url, version));
		
		bundle = AssetBundleManager.getAssetBundle (url, version);
		if(!bundle){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました:" + 
				DataManager.selectedLive.battleList[DataManager.playingBattleCount].modelId);
				SceneManager.changeScene(SceneManager.MAIN);
			yield break;
		}

		// The model is parented under CharaArea at local z 3 and tagged Player. That tag is how
		// DownloadMotion, Update and PlayMusicFromStart find it again.
		GameObject charaIdol = (GameObject)Instantiate(bundle.mainAsset);
		AssetBundleManager.Unload (url, version,false);
		// Stopping the default animation keeps the model still until the downloaded motion is
		// attached.
		charaIdol.GetComponent<Animation>().Stop();
		charaIdol.transform.parent   = GameObject.Find("CharaArea").transform;
		charaIdol.transform.localPosition = new Vector3(0, 0, 3);
		charaIdol.tag = "Player";
		
		Debug.Log("downloaded Chara");
		
		menuManager.GetComponent<LoadingManager>().endCount++;
		
		
		//Motion URL
		try{
		// Motion is fetched only after the model exists, because DownloadMotion attaches its clip
		// to the Player-tagged object.
		string motion 		= DataManager.masterResourceMap[(long)(DataManager.selectedLive.battleList[DataManager.playingBattleCount].motionId)].resourcePath;
		int motionVersion 	= DataManager.masterResourceMap[(long)(DataManager.selectedLive.battleList[DataManager.playingBattleCount].motionId)].masterVersion;

		//デバッグモードの場合
		//パスを替える
		if(DataManager.isDebug){
			motion = PlayerPrefs.GetString ("Motion");
		}
		
		AssetBundle bundleMotion 	= AssetBundleManager.getAssetBundle(DataManager.AssetbundleBaseURL + motion, motionVersion);
		if(!bundleMotion)StartCoroutine(DownloadMotion(DataManager.AssetbundleBaseURL + motion, motionVersion, bundleMotion));
		
		}catch{
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました:" + 
				DataManager.selectedLive.battleList[DataManager.playingBattleCount].motionId);
				SceneManager.changeScene(SceneManager.MAIN);
		}
		
	}



	private IEnumerator DownloadMotion(string url, int version, AssetBundle bundle){
		
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle (url, version));		
		
		bundle = AssetBundleManager.getAssetBundle (url, version);
		if(!bundle){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました:" + 
				DataManager.selectedLive.battleList[DataManager.playingBattleCount].motionId);
				SceneManager.changeScene(SceneManager.MAIN);
			yield break;
		}

		AnimationClip motion = (AnimationClip)Instantiate(bundle.mainAsset);
		AssetBundleManager.Unload (url, version,false);
		
		Animation animation = (Animation)GameObject.FindGameObjectWithTag("Player").GetComponent<Animation>();

		// The motion is added under the name 001, played, and then frozen at speed zero, so the
		// first pose shows while loading continues. PlayMusicFromStart sets the speed back to 1.
		animation.AddClip(motion,"001");
		animation.clip = animation.GetClip("001");
		animation.Play("001");
	
		foreach (AnimationState state in animation){
			state.speed = 0.0f;
		}
	

		Debug.Log("downloaded Motion");
		// The model flag is set here rather than in DownloadModel, so Update waits for both model
		// and motion.
		isDownloadModel = true;
		menuManager.GetComponent<LoadingManager>().endCount++;
		
		
		
		//Stage URL
		try{
		string stage 		= DataManager.masterResourceMap[(long)(DataManager.selectedLive.battleList[DataManager.playingBattleCount].placeId)].resourcePath;
		int stageVersion 	= DataManager.masterResourceMap[(long)(DataManager.selectedLive.battleList[DataManager.playingBattleCount].placeId)].masterVersion;

		//デバッグモードの場合
		//パスを替える
		if(DataManager.isDebug){
			stage = PlayerPrefs.GetString ("Stage");
		}

		AssetBundle bundleStage 	= AssetBundleManager.getAssetBundle(DataManager.AssetbundleBaseURL + stage, stageVersion);
		if(!bundleStage)StartCoroutine(DownloadStage(DataManager.AssetbundleBaseURL + stage, stageVersion, bundleStage));
		
		}catch{
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました:" + 
				DataManager.selectedLive.battleList[DataManager.playingBattleCount].placeId);
				SceneManager.changeScene(SceneManager.MAIN);
		}
		
	}



	private IEnumerator DownloadStage(string url, int version, AssetBundle bundle){
		
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle (url, version));

		bundle = AssetBundleManager.getAssetBundle (url, version);
		if(!bundle){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました:" + 
				DataManager.selectedLive.battleList[DataManager.playingBattleCount].placeId);
				SceneManager.changeScene(SceneManager.MAIN);
			yield break;
		}
		
		GameObject stage = (GameObject)Instantiate(bundle.mainAsset);
		AssetBundleManager.Unload (url, version,false);
		// The stage set goes under the same CharaArea parent at its local origin, while the model
		// sits at z 3.
		stage.transform.parent   = GameObject.Find("CharaArea").transform;
		stage.transform.localPosition = new Vector3(0, 0, 0);

		Debug.Log("downloaded Stage");
		menuManager.GetComponent<LoadingManager>().endCount++;
		

		//Music URL
		try{
		string music 		= DataManager.masterResourceMap[(long)(DataManager.selectedLive.battleList[DataManager.playingBattleCount].musicId)].resourcePath;
		int musicVersion 	= DataManager.masterResourceMap[(long)(DataManager.selectedLive.battleList[DataManager.playingBattleCount].musicId)].masterVersion;
		
		if(DataManager.isDebug){
			music = PlayerPrefs.GetString ("Music");
		}
		
		AssetBundle bundleMusic		= AssetBundleManager.getAssetBundle(DataManager.AssetbundleBaseURL + music, musicVersion);
		if(!bundleMusic)StartCoroutine(DownloadMusic(DataManager.AssetbundleBaseURL + music, musicVersion, bundleMusic));
		
		}catch{
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました:" + 
				DataManager.selectedLive.battleList[DataManager.playingBattleCount].musicId);
				SceneManager.changeScene(SceneManager.MAIN);
		}
		
	}



	private IEnumerator DownloadMusic(string url, int version, AssetBundle bundle){
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle (url, version));
		
		try{
		bundle = AssetBundleManager.getAssetBundle (url, version);

		string fileName = string.Empty;
		if(DataManager.isDebug){
			fileName = PlayerPrefs.GetString ("Music");
		}else{
			fileName = DataManager.masterResourceMap[(long)(DataManager.selectedLive.battleList[DataManager.playingBattleCount].musicId)].resourcePath;
			}

		// Only the last path segment names the clip, with its extension dropped. For example,
		// a/b/song01.unity3d loads the clip song01.
		string[] fileNameSplit = fileName.Split('/');

		fileName = fileNameSplit[fileNameSplit.Length -1];

		Debug.Log("file name:" + fileName + " defficulat:" + DataManager.selectedLive.battleList[DataManager.playingBattleCount].defficulty);
		m_audioSource.clip = bundle.Load(Path.GetFileNameWithoutExtension(fileName), typeof(AudioClip)) as AudioClip;
		m_audioSource.loop = false;

		songInfoCSV = (TextAsset)bundle.Load("songInfoCSV", typeof(TextAsset));
		// Difficulty 0 to 3 picks the easy, normal, hard or veryhard note chart. Debug mode reads
		// the level from PlayerPrefs; otherwise it comes from the battle. Any other level leaves
		// the chart field as it was.
		if(DataManager.isDebug){
				if(PlayerPrefs.GetInt("Defficulty") == 0){
					songInfoCSV_OnBeatAction_Plane = (TextAsset)bundle.Load("songInfoCSV_OnBeatAction_Plane_easy", typeof(TextAsset));
					}else if(PlayerPrefs.GetInt("Defficulty") == 1){
					songInfoCSV_OnBeatAction_Plane = (TextAsset)bundle.Load("songInfoCSV_OnBeatAction_Plane_normal", typeof(TextAsset));
					if(songInfoCSV_OnBeatAction_Plane == null){
						// When the normal chart is absent, a second asset name, nomal, is tried.
						songInfoCSV_OnBeatAction_Plane = (TextAsset)bundle.Load("songInfoCSV_OnBeatAction_Plane_nomal", typeof(TextAsset));
						}
					}else if(PlayerPrefs.GetInt("Defficulty") == 2){
					// In debug mode a missing hard chart only shows a notice, and loading goes on
					// with the chart field unchanged.
					if((bundle.Load("songInfoCSV_OnBeatAction_Plane_hard", typeof(TextAsset)) as TextAsset) != null){
						songInfoCSV_OnBeatAction_Plane = (TextAsset)bundle.Load("songInfoCSV_OnBeatAction_Plane_hard", typeof(TextAsset));	
						}else{
						GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("外部ファイルがありません");
					}
					}else if(PlayerPrefs.GetInt("Defficulty") == 3){
					songInfoCSV_OnBeatAction_Plane = (TextAsset)bundle.Load("songInfoCSV_OnBeatAction_Plane_veryhard", typeof(TextAsset));
					}
			
			}else{
				if(DataManager.selectedLive.battleList[DataManager.playingBattleCount].defficulty == 0){
					songInfoCSV_OnBeatAction_Plane = (TextAsset)bundle.Load("songInfoCSV_OnBeatAction_Plane_easy", typeof(TextAsset));
					}else if(DataManager.selectedLive.battleList[DataManager.playingBattleCount].defficulty == 1){
					songInfoCSV_OnBeatAction_Plane = (TextAsset)bundle.Load("songInfoCSV_OnBeatAction_Plane_normal", typeof(TextAsset));
					if(songInfoCSV_OnBeatAction_Plane == null){
						songInfoCSV_OnBeatAction_Plane = (TextAsset)bundle.Load("songInfoCSV_OnBeatAction_Plane_nomal", typeof(TextAsset));
						}
					}else if(DataManager.selectedLive.battleList[DataManager.playingBattleCount].defficulty == 2){
					songInfoCSV_OnBeatAction_Plane = (TextAsset)bundle.Load("songInfoCSV_OnBeatAction_Plane_hard", typeof(TextAsset));	
					}else if(DataManager.selectedLive.battleList[DataManager.playingBattleCount].defficulty == 3){
					songInfoCSV_OnBeatAction_Plane = (TextAsset)bundle.Load("songInfoCSV_OnBeatAction_Plane_veryhard", typeof(TextAsset));
					}
			}

		songInfoCSV_Staging = (TextAsset)bundle.Load("songInfoCSV_Staging", typeof(TextAsset));


		AssetBundleManager.Unload (url, version,false);

		// In edit-score mode the last step is the pair of external files, so endCount and
		// isDownloadMusic are left to stagingLoad.
		if(DataManager.isEditScoreMode){
			StartCoroutine("scoreLoad");
		}else{
			menuManager.GetComponent<LoadingManager>().endCount++;
			if(GameObject.Find("LoadingProgressBar") != null){
			GameObject.Find("LoadingProgressBar").GetComponent<LoadingManager>().endLoadiong();
			}
			isDownloadMusic = true; //シーンにオブジェクトの生成指示
			}
				
		}catch{
		// Any exception while reading the bundle, such as a null bundle, shows a generic error and
		// returns to the main scene.
		GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました");
		SceneManager.changeScene(SceneManager.MAIN);
		}
	}


	private IEnumerator scoreLoad(){
		
		Debug.Log("editMode");
		
		// debugPath holds two comma-separated locations: the score file first and the staging file
		// second.
		string[] stArrayData = DataManager.selectedLive.battleList[DataManager.playingBattleCount].debugPath.Split(',');

		//http://がはじめに入っていないと、エラーが発生
		string url = stArrayData[0];
		if(url.IndexOf("http://") == -1)
			url = "http://" + url;	
		
		Debug.Log("URL:" + url);

		WWW www = new WWW(url);

		yield return www;

		// The response is kept even when the request failed. stagingLoad checks its error together
		// with the staging response.
		editScore = www;

		StartCoroutine("stagingLoad");

	}

	private IEnumerator stagingLoad(){
		// An empty debugPath only shows a notice. isDownloadMusic is then never set, so Update's
		// setup and the play both stay waiting.
		if(DataManager.selectedLive.battleList[DataManager.playingBattleCount].debugPath == string.Empty){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("外部ファイルの設定が空です");
		}else{
			Debug.Log("editMode2");
			
			string[] stArrayData = DataManager.selectedLive.battleList[DataManager.playingBattleCount].debugPath.Split(',');

			// With no comma there is no staging entry, so a notice shows the path and the
			// coroutine ends.
			if(stArrayData.Length < 2){
				GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("演出ファイルが見つかりません\n楽譜ファイル、演出の設定が\nカンマ区切りかご確認ください\n"+
				 DataManager.selectedLive.battleList[DataManager.playingBattleCount].debugPath);
				yield break;
			}

			//http://がはじめに入っていないと、エラーが発生
			string url = stArrayData[1];
			if(url.IndexOf("http://") == -1)
					url = "http://" + url;	
			
			Debug.Log("URL:" + url);

			WWW www = new WWW(url);

			yield return www;

			// A score file that could not be fetched stops the load as a missing staging file does.
			if(www.error != null || editScore.error != null){
				GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("外部ファイルが見つかりません\nパスが正しいかご確認ください\n"+
				 DataManager.selectedLive.battleList[DataManager.playingBattleCount].debugPath);
			}else{
			
			editStaging = www;
			
			// This is the fourth endCount step in edit-score mode, taking the place of the one in
			// DownloadMusic.
			menuManager.GetComponent<LoadingManager>().endCount++;
			if(GameObject.Find("LoadingProgressBar") != null){
			GameObject.Find("LoadingProgressBar").GetComponent<LoadingManager>().endLoadiong();
			}
			isDownloadMusic = true; 
			
			}

		}

	}

	//楽曲・モデル・背景の親クラスにダウンロードが終了された旨を通達する(1/4)
	void Update () {
		
		//ダウンロード終了後
		if(isDownloadModel && isDownloadMusic && !m_musicLoaded){
			// Both flags are cleared at once, so this setup block runs a single time per load.
			isDownloadModel = false;
			isDownloadMusic = false;
			int teamMemberId = 0;

			// The mouth is closed only when the Player model has a FaceManager among its children.
			if(GameObject.FindWithTag("Player").GetComponentInChildren<FaceManager>() != null){
				GameObject.FindWithTag("Player").GetComponentInChildren<FaceManager>().mouthState = "close";
				}

			Debug.Log("load cut in");
			// teamMemberId stays 0 and is passed to cutInSprite's setTeamMember.
			GameObject.Find("cutInSprite").SendMessage("setTeamMember", teamMemberId);

		}

		//特徴点データの用意が終わってから
		if( m_musicLoaded)
		{
			if( m_audioSource.isPlaying && m_currentSongInfo != null)	//楽曲が再生中なら
			{
		//前のビート番号
				m_previousBeatCountFromStart = m_beatCountFromStart;
		//ビートカウント = 楽曲の経過時間 × 曲の設定ファイルで設定された１秒当たりのビート数
				m_beatCountFromStart = m_audioSource.time * m_currentSongInfo.beatPerSecond;
				m_isPlayPreviousFrame = true;
				// The debug label reads playerState, which PlayMusicFromStart sets only in debug
				// mode.
				if(DataManager.isDebug)m_onPlayGUI.motionTime.text = "motion:" + playerState.time.ToString();
			}
			else
			{
				//終了判定
				if(m_isPlayPreviousFrame
				   && 
				   (m_audioSource.timeSamples <= 0
				    ||
				    m_audioSource.timeSamples >= m_audioSource.clip.samples
				    ))
				{
					// A stop counts as a finish only right after a playing frame, with the
					// position at the clip start or at or past its last sample. A pause leaves the
					// position inside the clip, so it is not taken as a finish.
					Debug.Log("music finish");
			    	m_musicFinished = true;
			    }
				// Cleared on every non-playing frame, so the finish test fires once per stop.
				m_isPlayPreviousFrame = false;

				if(countdownTime < 0 && m_currentSongInfo != null && !IsPause())
				{
				// Before the first play, countdownTime rises from -3 by frame time and the beat
				// runs negative. At 2 beats per second, -3 s gives beat -6 and -1 s gives -2, and
				// the GUI is seeked to match. Paused frames do not advance it.
				countdownTime += Time.deltaTime;
				m_previousBeatCountFromStart = m_beatCountFromStart;
			//ビートカウント = 楽曲の経過時間 × 曲の設定ファイルで設定された１秒当たりのビート数
				m_beatCountFromStart = countdownTime * m_currentSongInfo.beatPerSecond;
					m_onPlayGUI.SendMessage("Seek", m_beatCountFromStart);
				}else if(countdownTime > 0 && !isStandby){
					
					// Once countdownTime is past zero, the stop button is enabled and music and
					// motion start together. isStandby keeps this from running twice.
					GameObject.Find("StopButton").GetComponent<UIButton>().isEnabled = true;
					isStandby =true;
					PlayMusicFromStart();
				}
			}
		}
	}

	//再生地点変更

	public void Seek(float beatCount)
	{
		// Converts beats back to seconds, so beat 10 at 2 beats per second sets the audio to 5 s.
		// Previous and current are set equal, so the jump itself does not show up as beats
		// passing.
		m_audioSource.time  = beatCount / m_currentSongInfo.beatPerSecond;
		m_beatCountFromStart = m_previousBeatCountFromStart = beatCount;
	}

	
    public void startCommunication() {
		// Only the first battle of a live, with no game running yet, sends connectStagePlay to
		// this object and marks the game running. Any later call goes straight to standby.
		if(DataManager.playingBattleCount == 0 && !DataManager.isPlayGame){
			Debug.Log("connect play");
			DataManager.isPlayGame = true;
			this.SendMessage("connectStagePlay");
		}else{
			PlayMusicFromStandby();
		}
	}

	public void onConnectStagePlay(idol.response.stage.StageResponse res)
    {
		// Only an OK result moves on to standby and play.
		if(res.playResult == idol.response.stage.StageResponse.PLAY_RESULT_OK){
			PlayMusicFromStandby();

		}else if(res.playResult == idol.response.stage.StageResponse.PLAY_RESULT_NO_CP){
			// A NO_CP result shows a notice and goes to the home menu; any other result shows a
			// generic error and also goes home.
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("APが不足しています");
			SceneManager.changeScene(SceneManager.MENU_HOME);

		}else{
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました");
			SceneManager.changeScene(SceneManager.MENU_HOME);
		}

    }

	//楽曲・モデル・背景のロードが終了したら呼び出される(3/4)
	public void PlayMusicFromStandby()
	{
		// Hides the loading window's first child and switches the camera and menu back on, undoing
		// what Awake hid.
		if(GameObject.Find("LoadingWindow")){
		GameObject.Find("LoadingWindow").transform.GetChild(0).gameObject.SetActive(false);
		}
		GameObject.Find("Camera").GetComponent<Camera>().enabled = true;

		menuObj.SetActive (true);
	
		Debug.Log("***** stanby *****");
		
		// These four battle ids start a tutorial: the phase goes to Play and a tutorial message is
		// shown. m_musicLoaded stays false until endTutorialNaviStart is called, so the countdown
		// waits for the tutorial.
		if(DataManager.selectedLive.battleList[DataManager.playingBattleCount].id == 90101001){
			GameObject.Find("PhaseManager").GetComponent<PhaseManager>().SetPhase("Play");
			GameObject.Find("NaviManager").GetComponent<NaviManager>().isBattleTutorial = true;
			GameObject.Find("NaviManager").SendMessage("SetNaviWindow", TutorialMessageManager.tutorialMessageDic[600]);
		}else if(DataManager.selectedLive.battleList[DataManager.playingBattleCount].id == 90101002){
			GameObject.Find("PhaseManager").GetComponent<PhaseManager>().SetPhase("Play");
			GameObject.Find("NaviManager").GetComponent<NaviManager>().isBattleTutorial = true;
			GameObject.Find("NaviManager").SendMessage("SetNaviWindow", TutorialMessageManager.tutorialMessageDic[1000]);
		}else if(DataManager.selectedLive.battleList[DataManager.playingBattleCount].id == 90101003){
			GameObject.Find("PhaseManager").GetComponent<PhaseManager>().SetPhase("Play");
			GameObject.Find("NaviManager").GetComponent<NaviManager>().isBattleTutorial = true;
			GameObject.Find("NaviManager").SendMessage("SetNaviWindow", TutorialMessageManager.tutorialMessageDic[1500]);
		}else if(DataManager.selectedLive.battleList[DataManager.playingBattleCount].id == 90101004){
			GameObject.Find("PhaseManager").GetComponent<PhaseManager>().SetPhase("Play");
			GameObject.Find("NaviManager").GetComponent<NaviManager>().isBattleTutorial = true;
			GameObject.Find("NaviManager").SendMessage("SetNaviWindow", TutorialMessageManager.tutorialMessageDic[1700]);
		}else{
		m_musicLoaded = true; //プレイ始動(musicManager)
		isStandby = false;
		}
		
	}
	/// <summary>
	/// Releases play the same way the non-tutorial branch of PlayMusicFromStandby does.
	/// </summary>
	public void endTutorialNaviStart(){
			m_musicLoaded = true; //プレイ始動(musicManager)
			isStandby = false;
	}
	

	
	//楽曲・モデル・背景のロードが終了したら呼び出される(4/4)
	public void PlayMusicFromStart()
	{
		// Every state goes back to speed 1, undoing the freeze from DownloadMotion. Its start time
		// is DataManager.motionStartTime in debug mode, otherwise the battle's motionStartFrame.
		Animation animation = (Animation)GameObject.FindGameObjectWithTag("Player").GetComponent<Animation>();
		foreach (AnimationState state in animation){
			state.speed = 1.0f;
			if(DataManager.isDebug){
			state.time = DataManager.motionStartTime;
			Debug.Log("state.time:" + state.time);
			playerState = state;
			}else{
				
			state.time = DataManager.selectedLive.battleList[DataManager.playingBattleCount].motionStartFrame;
			}
		}

		// Finish state and beat counters are reset before the audio starts, so the first Update
		// after Play begins from beat 0.
		m_musicFinished = false;
		m_isPlayPreviousFrame = false;
		m_beatCountFromStart = 0;
		m_previousBeatCountFromStart = 0;		
	
	    m_audioSource.Play();		

		Animation animation2 = (Animation)GameObject.FindGameObjectWithTag("Player").GetComponent<Animation>();
		// After the audio starts, cross-fades to the 001 clip added in DownloadMotion.
		animation2.CrossFade("001");

	}
	
//楽曲が再生中かの取得用
//楽曲のロードが終わるまではfalseを返す
	public bool IsPlaying()
	{
		// Before loading is done this returns false without touching the AudioSource.
		if( m_musicLoaded ){
			return m_audioSource.isPlaying;
		}else{
			return false;
		}
	}
	
//楽曲の再生が終わったか
//EditorGUIを使うためPlaymakerへ情報を渡す
	public bool IsFinished()
	{
		return m_musicFinished;
	}

	public void setIsFinished(bool val){
		m_musicFinished = val;
	}

//一時停止中かの取得用（この時音楽が再生中ではない）
	public bool IsPause() {
		// Update reads this to hold the countdown while paused.
		return m_musicPause;
	}

//	メニュー画面に遷移
	public void pushPauseButton( ) {
		// Ignored until the countdown has started the music. It pauses audio, stops game time with
		// timeScale 0 and moves the pause panel to x 0, skipping the pause GUI while game over.
		// The no button is disabled when the PlayerPrefs story value is under 2600.
		if(isStandby){
			GameObject.Find("StopButton").GetComponent<UIButton>().isEnabled = false;
 			m_audioSource.Pause();
			m_musicPause = true;
			if(!isGameOver){
				GameObject.Find("PhaseManager").GetComponent<PhaseManager>().SendMessage("ActivateGUI", "ShowPauseGUI");
				}

			Time.timeScale = 0f;
			GameObject.Find("NaviPause").transform.localPosition = new Vector3(0f, 0f ,GameObject.Find("NaviPause").transform.localPosition.z);
			if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) < 2600){
				GameObject.Find("Label_pause").transform.FindChild("Button_no").GetComponent<UIButton>().isEnabled  = false;
			}
		}
		
	
	}

	public void pushPlayButton( ) {
 		
		// Only moves the pause panel back out to x 1000 and clears the pause flag; audio and
		// timeScale are left as they are here.
		GameObject.Find("NaviPause").transform.localPosition = new Vector3(1000f, 0f ,GameObject.Find("NaviPause").transform.localPosition.z);
		m_musicPause = false;
	}

	public void pushContinueButton(){
		// The continue request goes out by SendMessage on this object, and onCompleteContinue
		// handles a StageResponse with its result.
		this.SendMessage("connectStageContinue");
		}

	public void onCompleteContinue(idol.response.stage.StageResponse stageResponse){

		// On success the pause panel moves out. A song that had already finished goes to the
		// Restart phase; otherwise game over is cleared, stamina is restored and the phase is set
		// to Pause.
		if(stageResponse.continueResult == idol.response.stage.StageResponse.CONTINUE_RESULT_OK){
			GameObject.Find("NaviPause").transform.localPosition = new Vector3(1000f, 0f ,GameObject.Find("NaviPause").transform.localPosition.z);
			if(m_musicFinished){
				GameObject.Find("PhaseManager").GetComponent<PhaseManager>().SetPhase("Restart");
			}else{
				isGameOver = false;
				m_musicPause = false;
				m_onPlayGUI.SendMessage("recoverAllStamina");
				GameObject.Find("PhaseManager").GetComponent<PhaseManager>().SetPhase("Pause");
			}

		}else if(stageResponse.continueResult == idol.response.stage.StageResponse.CONTINUE_RESULT_NG){
			// An NG result only shows the warning label, leaving the pause state as it is.
			GameObject.Find("WarningContinue").GetComponent<UILabel>().enabled = true;

		}else{

			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("通信エラーが発生しました");
			SceneManager.changeScene(SceneManager.MAIN);
		}
	}

	//StageFinish
	public void onCompleteStageFinish(idol.response.stage.StageResponse stageResponse){

		// Clearing the clip drops the AudioSource's reference to it before UnloadUnusedAssets, so
		// the song asset can be freed.
		GameObject.Find("MusicManager").GetComponent<MusicManager>().audioSource.clip = null;
		Resources.UnloadUnusedAssets();

		// The story scene is chosen only when the response carries a story scene list and
		// DataManager.isResult is set; otherwise play returns to the main scene.
		if(stageResponse.clearStorySceneList != null && DataManager.isResult){
			DataManager.storySceneList = stageResponse.clearStorySceneList;
			SceneManager.changeScene(SceneManager.STORY);

		}else{
		SceneManager.changeScene(SceneManager.MAIN);
		}
	}
}
