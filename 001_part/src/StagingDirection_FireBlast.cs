/*
 * A staging direction that, when its beat comes, starts one numbered fire emitter under
 * ParticleManager and emits a set number of particles at once. The chart row gives the emitter
 * number in column 2 and the count in column 3.
 */
using UnityEngine;

public class StagingDirection_FireBlast : StagingDirection {

    private int m_emitterNo;
    private int m_count;

    public StagingDirection_FireBlast(int emitterNo, int count) {
        m_emitterNo = emitterNo;
        m_count = count;
    }

    public override void OnBegin() {
        // The emitter "FireBlast" + number under ParticleManager fires count bursts.
        ParticleSystem fire = GameObject.Find( "ParticleManager" ).transform.FindChild( "FireBlast" + m_emitterNo ).GetComponent<ParticleSystem>();
        fire.Play();
        fire.Emit( m_count );
    }

    /// <summary>
    /// Overwrites any values given to the constructor. A non-numeric column makes int.Parse throw
    /// FormatException.
    /// </summary>
    public override void ReadCustomParameterFromString( string[] parameters ) {
        m_emitterNo = int.Parse( parameters[ 2 ] );
        m_count = int.Parse( parameters[ 3 ] );
    }

    public override StagingDirectionEnum GetEnum() {
        return StagingDirectionEnum.FireBlast;
    }
}
