/*
 * Staging cue that switches the ParticleManager's bubble effect on or off when it begins and
 * finishes at once. The flag comes from a constructor or a parsed parameter row.
 */
using UnityEngine;

public class StagingDirection_Bubbles : StagingDirection {
   
    private bool m_bubblesOn= false;
    
    public StagingDirection_Bubbles() {
        m_bubblesOn = false;
    }

    public StagingDirection_Bubbles(bool bubblesOn) {
        m_bubblesOn = bubblesOn;
    }

    public override void OnBegin() {
        GameObject particleManager = GameObject.Find( "ParticleManager" );
        particleManager.GetComponent<ParticleManager>().bubbles( m_bubblesOn );
    }

    public override void ReadCustomParameterFromString( string[] parameters ) {
        // Index 2 is the third field; bool.Parse accepts only true or false, ignoring case, and
        // throws otherwise.
        m_bubblesOn = bool.Parse( parameters[ 2 ] );
    }

    public override bool IsFinished() { 
        return true;
    }

    public override StagingDirectionEnum GetEnum() {
        return StagingDirectionEnum.Bubbles;
    }
}
