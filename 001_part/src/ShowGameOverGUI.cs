/*
 * Game-over screen: Start begins a coroutine that enables a child UIButtonMessage after 2.5
 * seconds. PushReturn clears DataManager.isResult and sends connectStageFinish with false to the
 * MusicManager object.
 */
using UnityEngine;
using System.Collections;

public class ShowGameOverGUI : MonoBehaviour
{
  public UILabel scoreLabel;
  public UILabel maxComboLabel;
  public UILabel greatLabel;
  public UILabel goodLabel;
  public UILabel missLabel;
  public GameObject resultWindow;
  
  private ScoringManager m_scoringManager;
  
  private void Start()
  {
    StartCoroutine( "showResult" );
  }
  
  private void PushReturn(){
    Debug.Log("pushreturn");
    DataManager.isResult = false;

    GameObject.Find("MusicManager").SendMessage("connectStageFinish", false);
  }
  
  private IEnumerator showResult(){
    yield return new WaitForSeconds(2.5f);
    
    // Only the first UIButtonMessage found among the children is enabled.
    gameObject.GetComponentInChildren<UIButtonMessage>().enabled = true;
    
  }
  
  
  
}
