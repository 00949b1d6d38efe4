/*
 * Applause staging cue: it reports its enum as Applause, counts as finished as soon as it is
 * checked, and its OnBegin looks up the scene's ScoringManager.
 */
using UnityEngine;

public class StagingDirection_Applause : StagingDirection {
	public override void OnBegin(){
		ScoringManager scoringManager = GameObject.Find("ScoringManager").GetComponent<ScoringManager>();
        if(scoringManager.temper > ScoringManager.temperThreshold){
        }
	}

	public override bool IsFinished(){
		return true;
	}

	public override StagingDirectionEnum GetEnum(){
		return StagingDirectionEnum.Applause;
	}
}
