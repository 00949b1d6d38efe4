
/// <summary>
/// The marker shape of a note, one per idol element (TeamSkillManager.changeElementType).
/// </summary>
public enum MakerTypeEnum
{
	FEATHER,	// 0 パワー
	DIAMOND,	// 1 クール
	DROP,		// 2 ピュア
	STAR,		// 3 スター
	MOON,		// 4 ミステリアス
	HEART,		// 5 ラブリー
}
