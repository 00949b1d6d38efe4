/*
 * Cross-fades the Player-tagged object's Animation into a named clip, "001" unless the third
 * parameter field names another.
 */
using UnityEngine;

public class StagingDirection_SetBandMemberAction : StagingDirection {

    private string m_actionName = "001";

    public StagingDirection_SetBandMemberAction() {

    }

    public override void OnBegin() {
        // The performer (tag "Player") plays the named action.
        GameObject.FindGameObjectWithTag( "Player" ).GetComponent<Animation>().CrossFade( m_actionName );
    }

    public override void ReadCustomParameterFromString( string[] parameters ) {
        m_actionName = parameters[ 2 ];
    }

    public override StagingDirectionEnum GetEnum() {
        return StagingDirectionEnum.SetBandMemberAction;
    }
}
