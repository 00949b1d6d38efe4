/*
 * Starts the particle system of one numbered fireworks child under the ParticleManager object,
 * with the number given at construction or read from parameter text.
 */
using UnityEngine;

public class StagingDirection_FireWorks : StagingDirection {

    private int m_fireWorksNo;

    public StagingDirection_FireWorks(int fireWorksNo) {
        m_fireWorksNo = fireWorksNo;
    }

    public override void OnBegin() {
        GameObject.Find( "ParticleManager" ).transform.FindChild( "FireWorks" + m_fireWorksNo ).GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// The number is the third field, index 2.
    /// </summary>
    public override void ReadCustomParameterFromString( string[] parameters ) {
        m_fireWorksNo = int.Parse( parameters[ 2 ] );
    }

    public override StagingDirectionEnum GetEnum() {
        return StagingDirectionEnum.FireWorks;
    }
}
