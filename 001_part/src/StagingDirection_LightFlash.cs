/*
 * Switches one numbered light under Lights on or off and, when a colour text is given, renames and
 * tints its material.
 */
using UnityEngine;

public class StagingDirection_LightFlash : StagingDirection {

    private int m_lightNo;
    private bool m_isOn;
    private string m_colorName;

    public StagingDirection_LightFlash(int lightNo, bool isOn, string colorName) {
        m_lightNo = lightNo;
        m_isOn = isOn;
        m_colorName = colorName;
    }

    public override void OnBegin() {
        GameObject light = GameObject.Find( "Lights" ).transform.FindChild( "Light" + m_lightNo ).gameObject;
        light.SetActive( m_isOn );
        if( m_colorName != null ) {
            // The name is set even when TryParseHtmlString rejects the text, and the colour then
            // stays as it was.
            light.GetComponent<Renderer>().material.name = m_colorName;
            Color color;
            if( ColorUtility.TryParseHtmlString( m_colorName, out color ) ) {
                light.GetComponent<Renderer>().material.color = color;
            }
        }
    }

    public override void ReadCustomParameterFromString( string[] parameters ) {
        m_lightNo = int.Parse( parameters[ 2 ] );
        m_isOn = bool.Parse( parameters[ 3 ] );
        // The colour is an optional fifth field, index 4; without it the material is left
        // untouched.
        m_colorName = parameters.Length > 4 ? parameters[ 4 ] : null;
    }

    public override StagingDirectionEnum GetEnum() {
        return StagingDirectionEnum.LightFlash;
    }
}
