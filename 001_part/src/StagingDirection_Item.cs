/*
 * Shows one numbered child of the StageItems object by activating it, with the number given at
 * construction or read from parameter text.
 */
using UnityEngine;

public class StagingDirection_Item : StagingDirection {

    private int m_itemNo;

    public StagingDirection_Item(int itemNo) {
        m_itemNo = itemNo;
    }

    public override void OnBegin() {
        // The stage item with this number appears.
        GameObject.Find( "StageItems" ).transform.FindChild( "Item" + m_itemNo ).gameObject.SetActive( true );
    }

    /// <summary>
    /// Reads the number from the third field, index 2.
    /// </summary>
    public override void ReadCustomParameterFromString( string[] parameters ) {
        m_itemNo = int.Parse( parameters[ 2 ] );
    }

    public override StagingDirectionEnum GetEnum() {
        return StagingDirectionEnum.Item;
    }
}
