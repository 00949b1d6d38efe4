/*
 * Staging cue that, when it begins, asks CameraManager to activate a named camera position with an
 * action and a time. Parameters come from the constructor or from fields 2 to 4 of a row.
 * IsFinished returns false.
 */
using UnityEngine;

[System.Serializable]
public class StagingDirection_CameraPosition : StagingDirection {


    private string m_positionName = string.Empty;
    private string m_actionName = string.Empty;
    private float m_time;

    public StagingDirection_CameraPosition(string positionName, string actionName, float time)
    {
        m_positionName = positionName;
        m_actionName = actionName;
        m_time = time;
    }

    //最初のキーでなる
    public override void OnBegin()
    {
        // An empty position name skips the camera change, so a row with a blank third field does
        // nothing.
        if (m_positionName != string.Empty)
        {
            GameObject.Find("CameraManager").GetComponent<CameraManager>().setActive(m_positionName, m_actionName, m_time);
        }

       
    }

    public override void OnEnd(){
    }

    public override void Update()
    {
    }

    public override bool IsFinished() {
        return false;
    }

    public override StagingDirectionEnum GetEnum() {
        return StagingDirectionEnum.CameraPosition;
    }

    public override void ReadCustomParameterFromString( string[] parameters ){
        m_positionName= parameters[ 2 ].ToString();
        m_actionName = parameters[3].ToString();
        // A blank fifth field gives time 0; otherwise float.Parse reads it and throws on
        // non-numeric text.
        if (parameters[4] != string.Empty)
        {
            m_time = float.Parse(parameters[4]);
        }
        else
        {
            m_time = 0f;
        }
    }
}
