/*
 * Passes a mouth state name, "open" unless parameter text gives another, to the FaceManager under
 * the Player-tagged object.
 */
using UnityEngine;

public class StagingDirection_Mouth : StagingDirection {

    private string m_stateName = "open";

    public StagingDirection_Mouth() {

    }

    public override void OnBegin() {
        GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<FaceManager>().mouthState = m_stateName;
    }

    public override void ReadCustomParameterFromString( string[] parameters ) {
        // The name is the third field, taken as written.
        m_stateName = parameters[ 2 ];
    }

    public override StagingDirectionEnum GetEnum() {
        return StagingDirectionEnum.Mouth;
    }
}
