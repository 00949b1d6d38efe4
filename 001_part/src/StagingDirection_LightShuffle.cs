/*
 * Each time it begins, picks one light at random from a range of numbered lights under the Lights
 * object; both ends of the range are inclusive.
 */
using UnityEngine;

public class StagingDirection_LightShuffle : StagingDirection {

    private int m_firstLightNo;
    private int m_lastLightNo;

    public StagingDirection_LightShuffle(int firstLightNo, int lastLightNo) {
        m_firstLightNo = firstLightNo;
        m_lastLightNo = lastLightNo;
    }

    public override void OnBegin() {
        // One light at random between the two numbers is on, the others of the range off.
        int on = Random.Range( m_firstLightNo, m_lastLightNo + 1 );
        for( int i = m_firstLightNo; i <= m_lastLightNo; i++ ) {
            GameObject.Find( "Lights" ).transform.FindChild( "Light" + i ).gameObject.SetActive( i == on );
        }
    }

    public override void ReadCustomParameterFromString( string[] parameters ) {
        m_firstLightNo = int.Parse( parameters[ 2 ] );
        m_lastLightNo = int.Parse( parameters[ 3 ] );
    }

    public override StagingDirectionEnum GetEnum() {
        return StagingDirectionEnum.LightShuffle;
    }
}
