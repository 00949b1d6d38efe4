/*
 * Drives the post-battle result screen. Start grades the score from the current battle's
 * thresholds and the ScoringManager hit counts, fills the labels, hides the window, plays the
 * score sound and starts showResult. That coroutine pops the window in, lists earned rewards in
 * the menu grid, plays the clear sound after the last battle, shows a tutorial hint for one live
 * and finally enables the window's button. PushReturn then advances DataManager.playingBattleCount
 * and either finishes the live through MusicManager or reloads the game scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using idol.entity;

public class ShowResultGUI : MonoBehaviour
{
  public UILabel scoreLabel;
  public UILabel maxComboLabel;
  public UILabel excellentLabel;
  public UILabel greatLabel;
  public UILabel goodLabel;
  public UILabel missLabel;
  public GameObject resultWindow;
  public GameObject idolItem;
  public GameObject rewardItem;
  public AudioClip scoreSE;
  public AudioClip clearSE;
  /// <summary>
  /// Set by PushReturn so repeated calls during one result screen are ignored; Start clears it each
  /// time the screen is created.
  /// </summary>
  public bool isblock;
  
  private ScoringManager m_scoringManager;
  
  private void Start()
  {
    isblock = false;
    
    //スコアSSS、SSSの判定
    long myscore = long.Parse( GameObject.Find("Value_Score").GetComponent<UILabel>().text );
    Debug.Log("[[[[[[ myscore:" + myscore);
    
    m_scoringManager = GameObject.Find("ScoringManager").GetComponent<ScoringManager>();

    // Rank starts at c and rises to the highest threshold the score reaches, checked from s down,
    // with equality counting. For example, sScore 900000 and aScore 700000 with a score of 750000
    // gives a. The score comes from long.Parse on the label text, which throws on empty or
    // non-digit text.
    string rank = "c";
    // playingBattleCount still indexes the battle just played here; PushReturn increments it only
    // after this screen.
    Battle playingBattle = DataManager.selectedLive.battleList[DataManager.playingBattleCount];
    
    if( playingBattle.sScore <= myscore ){
    rank = "s";
    } else if( playingBattle.aScore <= myscore ){
    rank = "a";
    } else if( playingBattle.bScore <= myscore ){
    rank = "b";
    }
    
    // ss and sss only upgrade s: ss needs zero misses and sss also zero goods, so a miss-free run
    // with a b-level score stays b.
    if( rank == "s" && m_scoringManager.count_miss == 0 ){
    rank = "ss";
    if( m_scoringManager.count_good == 0 ){
    rank = "sss";
    }
    }
    
    GameObject.Find("Sprite_Rank").GetComponent<UISprite>().spriteName = "rank_" + rank;
    GameObject.Find("Sprite_Rank").GetComponent<UISprite>().MakePixelPerfect();
    
    resultWindow = GameObject.Find("resultWindow");
    Debug.Log( "result" );
    // Near-zero scale hides the window until showResult sets it to half size and tweens it to
    // full.
    resultWindow.transform.localScale = new Vector3( 0.001f, 0.001f, 0.001f );
    
    scoreLabel.text = GameObject.Find( "Value_Score" ).GetComponent<UILabel>().text;
    maxComboLabel.text = m_scoringManager.maxcombo.ToString();
    excellentLabel.text = m_scoringManager.count_excellent.ToString();
    greatLabel.text = m_scoringManager.count_great.ToString();
    goodLabel.text = m_scoringManager.count_good.ToString();
    missLabel.text = m_scoringManager.count_miss.ToString();
    
    NGUITools.PlaySound(scoreSE, DataManager.SE_VOLUME);
    
    StartCoroutine( "showResult" );
    
  }
  
  private void PushReturn(){
    Debug.Log("pushreturn");
    
    //他のところと二重に呼ばれる。。。
    if( isblock == false ){
    isblock = true;
    
    // After the increment the count is the next battle's index. With 3 battles, finishing index 2
    // gives 3, which reaches Count and ends the live with isResult true.
    DataManager.playingBattleCount ++;
    Debug.Log("DataManager.playingBattleCount" + DataManager.playingBattleCount);
    Debug.Log("DataManager.selectedLive.battleList.Count" + DataManager.selectedLive.battleList.Count);
    //ライブ終了
    if (DataManager.playingBattleCount >= DataManager.selectedLive.battleList.Count) {
    DataManager.isResult = true;
    
    GameObject.Find("MusicManager").SendMessage("connectStageFinish", true);
    
    }else{
    Battle nextbattle = DataManager.selectedLive.battleList[DataManager.playingBattleCount];
    SceneManager.changeScene( SceneManager.GAME );
    }
    }
  }
  
  private IEnumerator showResult(){
    
    Transform label = resultWindow.transform.FindChild( "Label" );
    GameObject clearLabel = label.FindChild( "Clear_label" ).gameObject;
    GameObject resultScore = label.FindChild( "result_score" ).gameObject;
    GameObject reserve = label.FindChild( "reserve" ).gameObject;
    GameObject rank = label.FindChild( "Sprite_Rank" ).gameObject;
    
    // Pops from half to full scale over one second; the one-second wait lets that finish before
    // rewards are added.
    resultWindow.transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
    iTween.ScaleTo( resultWindow, iTween.Hash( "x", 1.0f, "y", 1.0f, "z", 1.0f, "time", 1.0f ) );
    
    yield return new WaitForSeconds( 1.0f );
    
    GameObject uigrid = transform.FindChild( "resultWindow" ).transform.FindChild( "Menu" ).FindChild( "UIGrid" ).gameObject;
    AtlasManager atlasmanager = GameObject.Find( "AtlasManager" ).GetComponent<AtlasManager>();
    
    int count = 0;
    int total = 0;
    Debug.Log("*** playingBattleCount:" + DataManager.playingBattleCount);
    Debug.Log("*** battleList.Count:" + DataManager.selectedLive.battleList.Count);
    Debug.Log("*** rewardList.Count:" + DataManager.rewardList.Count);
    
    //ランキングバトルの場合
    if (DataManager.playingBattleCount + 1 > DataManager.selectedLive.battleList.Count - DataManager.rewardList.Count){
    total = DataManager.playingBattleCount + 1 - ( DataManager.selectedLive.battleList.Count - DataManager.rewardList.Count );
    }
    
    Debug.Log("total:"+total);
    
    foreach( idol.entity.Reward r in DataManager.rewardList ){
    Debug.Log("rewardID:"+r.id);
    }
    List<Reward> tmp = new List<Reward>();
    
    // Only the first total non-null rewards are shown; one reward can add an idol card plus
    // separate icons for its item, coin and ticket.
    foreach (Reward reward in DataManager.rewardList)	//アイテム報酬所得
    {
    if ( reward != null && total > count ){
    count++;
    if (reward.idolId > 0)
    {
    tmp.Add(reward);
    GameObject idolPrefab = Instantiate( idolItem ) as GameObject;

    idolPrefab.transform.parent = uigrid.transform;
    idolPrefab.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
    idolPrefab.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

    idol.entity.Idol idol = DataManager.getIdolData( reward.idolId );

    idolPrefab.transform.GetChild(0).FindChild( "Sprite_chara" ).gameObject.GetComponentInChildren<UISprite>().atlas = atlasmanager.setAtlas(idol.atlasNo);
    // Ids are zero-padded: idolId 123 gives icon_00000123, and itemId 42 later gives item_00042.
    idolPrefab.transform.GetChild(0).FindChild( "Sprite_chara" ).gameObject.GetComponent<UISprite>().spriteName = "icon_" + reward.idolId.ToString().PadLeft(8, '0');
    idolPrefab.transform.GetChild(0).FindChild( "Sprite_frame" ).gameObject.GetComponent<UISprite>().spriteName = atlasmanager.serElementFrameName(idol.getElementLabel());
    idolPrefab.transform.GetChild(0).FindChild( "Sprite_frame_back" ).gameObject.GetComponent<UISprite>().spriteName = atlasmanager.serElementFrameName(idol.getElementLabel()) + "_back";
    idolPrefab.transform.GetChild(0).FindChild( "Sprite_rare" ).GetComponentInChildren<UISprite>().spriteName = "star" + idol.rare.ToString();
    // Star strip width is 20 per rarity, so rare 3 makes it 60 by 20.
    idolPrefab.transform.GetChild(0).FindChild( "Sprite_rare" ).transform.localScale = new Vector3( (float)(idol.rare * 20), 20.0f, 1.0f );
    idolPrefab.transform.GetChild(0).FindChild( "Label_lv" ).GetComponent<UILabel>().text = "LV " + reward.lv.ToString();
    }
    
    if (reward.itemId > 0)
    {
    GameObject rewardPrefab = Instantiate( rewardItem ) as GameObject;

    rewardPrefab.transform.parent = uigrid.transform;
    rewardPrefab.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
    rewardPrefab.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

    rewardPrefab.transform.FindChild( "sprite_item" ).gameObject.GetComponent<UISprite>().atlas = atlasmanager.setItemAtlas(reward.itemId);
    rewardPrefab.transform.FindChild( "sprite_item" ).gameObject.GetComponent<UISprite>().spriteName = "item_" + reward.itemId.ToString().PadLeft( 5, '0' );
    rewardPrefab.transform.FindChild( "sprite_item" ).gameObject.GetComponent<UISprite>().MakePixelPerfect();
    }
    
    if(reward.coin > 0){
    GameObject rewardPrefab = Instantiate( rewardItem ) as GameObject;

    rewardPrefab.transform.parent = uigrid.transform;
    rewardPrefab.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
    rewardPrefab.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
    
    // Coin and ticket use fixed icon numbers 1 and 3 and keep the prefab's atlas; only item icons
    // set one.
    rewardPrefab.transform.FindChild( "sprite_item" ).gameObject.GetComponent<UISprite>().spriteName = "loginRewardIcon_" + 1.ToString();
    rewardPrefab.transform.FindChild( "sprite_item" ).gameObject.GetComponent<UISprite>().MakePixelPerfect();
    }
    
    if (reward.ticket > 0){
    GameObject rewardPrefab = Instantiate( rewardItem ) as GameObject;

    rewardPrefab.transform.parent = uigrid.transform;
    rewardPrefab.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
    rewardPrefab.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
    
    rewardPrefab.transform.FindChild( "sprite_item" ).gameObject.GetComponent<UISprite>().spriteName = "loginRewardIcon_" + 3.ToString();
    rewardPrefab.transform.FindChild( "sprite_item" ).gameObject.GetComponent<UISprite>().MakePixelPerfect();
    }
    }
    
    }
    
    yield return new WaitForSeconds( 0.1f );
    
    // repositionNow makes UIGrid lay out the icons parented above on its next update.
    uigrid.GetComponent<UIGrid>().repositionNow = true;
    
    yield return new WaitForSeconds( 0.5f );
    
    // Plus one turns the current battle's index into battles played, so the clear sound plays only
    // after the live's last battle.
    if(( DataManager.playingBattleCount + 1) >= DataManager.selectedLive.battleList.Count ){
    
    Debug.Log("clearSE");
    NGUITools.PlaySound(clearSE, DataManager.SE_VOLUME);
    }
    
    //チュートリアルバトルの場合にナビを出す
    yield return new WaitForSeconds(1.0f);
    // Only this live id gets the navigation window with tutorial message 800.
    if( DataManager.selectedLive.id == 90101 ){
    GameObject.Find( "NaviManager" ).SendMessage( "SetNaviWindow", TutorialMessageManager.tutorialMessageDic[800]);
    }
    //最後なら終了ボタン、そうでないなら次のバトルへボタン
    gameObject.transform.FindChild( "resultWindow" ).GetComponentInChildren<UIButtonMessage>().enabled = true;
  }
}
