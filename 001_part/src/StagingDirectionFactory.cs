/*
 * Maps a StagingDirectionEnum value to a new instance of the matching StagingDirection subclass.
 * Constructors get zero, false or null arguments, so each instance starts with neutral settings
 * until its own parameters are set. Values without a branch yield null.
 */
using UnityEngine;

#region Creation for StagingDirection
public class StagingDirectionFactory {
	public static StagingDirection CreateStagingDirectionFromEnum( StagingDirectionEnum stagingDirectionEnum ){
		if ( stagingDirectionEnum == StagingDirectionEnum.FireBlast){
			return new StagingDirection_FireBlast(0, 1);
		}else if( stagingDirectionEnum == StagingDirectionEnum.LightShuffle ){
			return new StagingDirection_LightShuffle(0, 1);
		}else if( stagingDirectionEnum == StagingDirectionEnum.LightFade ){
			return new StagingDirection_LightFade(0, 1.0f);
		}else if( stagingDirectionEnum == StagingDirectionEnum.SetBandMemberAction){
			return new StagingDirection_SetBandMemberAction();
		}else if( stagingDirectionEnum == StagingDirectionEnum.SetBandMemberDefaultAnimation ){
			return new StagingDirection_SetBandMemberDefaultAnimation();
		}else if( stagingDirectionEnum == StagingDirectionEnum.Applause ){
			return new StagingDirection_Applause();
		}else if( stagingDirectionEnum == StagingDirectionEnum.FireWorks ){
			return new StagingDirection_FireWorks(0);
		}else if( stagingDirectionEnum == StagingDirectionEnum.Item ){
			return new StagingDirection_Item(0);
		}else if( stagingDirectionEnum == StagingDirectionEnum.LightFlash ){
			return new StagingDirection_LightFlash(0, false, null);
		}else if( stagingDirectionEnum == StagingDirectionEnum.Bubbles ){
			// Bubbles is created switched off; its ReadCustomParameterFromString sets the flag
			// from the third field.
			return new StagingDirection_Bubbles(false);
		}else if( stagingDirectionEnum == StagingDirectionEnum.Eye ){
			return new StagingDirection_Eye();
		}else if( stagingDirectionEnum == StagingDirectionEnum.Mouth ){
			return new StagingDirection_Mouth();
		}else if( stagingDirectionEnum == StagingDirectionEnum.CameraPosition ){
			return new StagingDirection_CameraPosition(null, null, 0.0f);
        }
		// Reached for None and for any enum value without a branch, so callers must handle a null
		// result.
		return null;
	}
}
#endregion
