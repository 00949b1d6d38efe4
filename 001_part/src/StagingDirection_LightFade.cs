/*
 * Fades one numbered light under the Lights object through iTween, with the light number and
 * duration given at construction or read from parameter text.
 */
using UnityEngine;

public class StagingDirection_LightFade : StagingDirection {

    private int m_lightNo;
    private float m_time;

    public StagingDirection_LightFade(int lightNo, float time) {
        m_lightNo = lightNo;
        m_time = time;
    }

    public override void OnBegin() {
        // The light fades out over the time given.
        GameObject light = GameObject.Find( "Lights" ).transform.FindChild( "Light" + m_lightNo ).gameObject;
        // iTween sends SetIntensity to the light object with each value from 1 down to 0, over
        // m_time seconds.
        iTween.ValueTo( light, iTween.Hash( "from", 1f, "to", 0f, "time", m_time, "onupdate", "SetIntensity" ) );
    }

    public override void ReadCustomParameterFromString( string[] parameters ) {
        m_lightNo = int.Parse( parameters[ 2 ] );
        m_time = float.Parse( parameters[ 3 ] );
    }

    public override StagingDirectionEnum GetEnum() {
        return StagingDirectionEnum.LightFade;
    }
}
