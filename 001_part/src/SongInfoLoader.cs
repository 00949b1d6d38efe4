using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads a chart CSV into songInfo. Lines are "key,value...":
/// beatPerSecond, beatPerBar, songName, discSpeed set the song's values;
/// "include,OnBeatAction" and "include,Staging" read the chart and staging files that MusicManager
/// holds (in edit-score mode the files it fetched with WWW);
/// between "scoringUnitSequenceRegion-Begin" and "-End", "regionParameters,name,totalBeatCount,
/// repeatPosition" opens a region and "SingleShot,beat,action[,line,element]" adds a note;
/// between "stagingDirectionSequenceRegion-Begin" and "-End", "direction,beat,parameters..." adds
/// a staging direction, whose parameters from column 2 on are its own.
/// </summary>
public class SongInfoLoader
{
	public SongInfo songInfo;

	private bool inScoring;
	private bool inStaging;
	private float regionStart;

	public void ReadCSV (TextReader reader, bool isEditorMode)
	{
		string line;
		while ((line = reader.ReadLine ()) != null) {
			string[] parameters = line.Trim ().Split (',');
			if (parameters [0] == string.Empty || parameters [0].StartsWith ("#")) {
				continue;
			}
			ReadLine (parameters, isEditorMode);
		}
	}

	private void ReadLine (string[] parameters, bool isEditorMode)
	{
		switch (parameters [0]) {
		case "beatPerSecond":
			songInfo.beatPerSecond = ParseFloat (parameters [1]);
			break;
		case "beatPerBar":
			songInfo.beatPerBar = ParseFloat (parameters [1]);
			break;
		case "songName":
			songInfo.songName = parameters [1];
			break;
		case "discSpeed":
			songInfo.discSpeed = ParseFloat (parameters [1]);
			break;
		case "include":
			ReadCSV (new StringReader (IncludedText (parameters [1])), isEditorMode);
			break;
		case "scoringUnitSequenceRegion-Begin":
			inScoring = true;
			break;
		case "scoringUnitSequenceRegion-End":
			inScoring = false;
			regionStart = songInfo.onBeatActionRegionSequence.Count == 0 ? regionStart
				: regionStart + songInfo.onBeatActionRegionSequence [songInfo.onBeatActionRegionSequence.Count - 1].totalBeatCount;
			break;
		case "stagingDirectionSequenceRegion-Begin":
			inStaging = true;
			break;
		case "stagingDirectionSequenceRegion-End":
			inStaging = false;
			break;
		case "regionParameters":
			SequenceRegion region = new SequenceRegion ();
			region.name = parameters [1];
			region.totalBeatCount = ParseFloat (parameters [2]);
			region.repeatPosition = ParseFloat (parameters [3]);
			region.triggerBeatTiming = regionStart;
			songInfo.onBeatActionRegionSequence.Add (region);
			break;
		case "SingleShot":
			if (inScoring) {
				songInfo.onBeatActionSequence.Add (ReadOnBeatAction (parameters));
			}
			break;
		default:
			if (inStaging) {
				StagingDirection direction = StagingDirectionFactory.CreateStagingDirectionFromEnum (
					(StagingDirectionEnum)Enum.Parse (typeof (StagingDirectionEnum), parameters [0]));
				direction.triggerBeatTiming = ParseFloat (parameters [1]);
				direction.ReadCustomParameterFromString (parameters);
				songInfo.stagingDirectionSequence.Add (direction);
			}
			break;
		}
	}

	private OnBeatActionInfo ReadOnBeatAction (string[] parameters)
	{
		OnBeatActionInfo info = new OnBeatActionInfo ();
		info.triggerBeatTiming = ParseFloat (parameters [1]);
		info.playerActionType = (PlayerActionEnum)Enum.Parse (typeof (PlayerActionEnum), parameters [2]);
		if (parameters.Length > 3) {
			info.line_number = int.Parse (parameters [3]);
		}
		if (parameters.Length > 4) {
			info.element = (MakerTypeEnum)Enum.Parse (typeof (MakerTypeEnum), parameters [4]);
			info.type = info.element;
		}
		return info;
	}

	// 譜面・演出ファイルは MusicManager が持っている (編集モードでは WWW で取得したもの)
	private string IncludedText (string name)
	{
		MusicManager musicManager = GameObject.Find ("MusicManager").GetComponent<MusicManager> ();
		if (name == "OnBeatAction") {
			return DataManager.isEditScoreMode ? musicManager.editScore.text : musicManager.songInfoCSV_OnBeatAction_Plane.text;
		}
		return DataManager.isEditScoreMode ? musicManager.editStaging.text : musicManager.songInfoCSV_Staging.text;
	}

	private static float ParseFloat (string value)
	{
		return float.Parse (value, System.Globalization.CultureInfo.InvariantCulture);
	}
}
