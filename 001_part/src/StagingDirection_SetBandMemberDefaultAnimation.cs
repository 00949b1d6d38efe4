/*
 * Cross-fades the Player-tagged object's Animation back to the clip "001", with nothing to
 * configure.
 */
using UnityEngine;

public class StagingDirection_SetBandMemberDefaultAnimation : StagingDirection {



    public StagingDirection_SetBandMemberDefaultAnimation() {

    }

    public override void OnBegin() {
        // The performer (tag "Player") goes back to its motion "001".
        GameObject.FindGameObjectWithTag( "Player" ).GetComponent<Animation>().CrossFade( "001" );
    }

    /// <summary>
    /// Takes no parameter fields, so any text given is ignored.
    /// </summary>
    public override void ReadCustomParameterFromString( string[] parameters ) {

    }

    public override StagingDirectionEnum GetEnum() {
        return StagingDirectionEnum.SetBandMemberDefaultAnimation;
    }
}
