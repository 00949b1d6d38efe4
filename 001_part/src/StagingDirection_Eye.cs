/*
 * Staging cue that sets eyeState on the FaceManager under the object tagged Player when it begins,
 * finishing at once. The state name is the field's initial string unless a constructor or the
 * third parameter replaces it.
 */
using UnityEngine;

public class StagingDirection_Eye : StagingDirection {
    
    private string m_stateName = "nomal";

    public StagingDirection_Eye() {
    }

    public StagingDirection_Eye( string StateName ) {
        m_stateName = StateName;
    }

    public override void ReadCustomParameterFromString(string[] parameters)
    {
        m_stateName = parameters[2].ToString();
    }

    //最初のキーでなる
    public override void OnBegin() {
        GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<FaceManager>().eyeState = m_stateName;
    }

    public override bool IsFinished() {
        return true;
    }

    public override StagingDirectionEnum GetEnum() {
        return StagingDirectionEnum.Eye;
    }
}
