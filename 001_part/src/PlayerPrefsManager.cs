/// <summary>
/// The keys under which the client keeps its state in PlayerPrefs.
/// </summary>
public class PlayerPrefsManager {
	public static readonly string STORY = "STORY";						// チュートリアルの進行
	public static readonly string MASTER_VERSION = "MASTER_VERSION";
	/// <summary>
	/// Each value equals its field name. Renaming a value leaves data that was saved under the old
	/// key unread.
	/// </summary>
	public static readonly string MENU_MESSAGE = "MENU_MESSAGE";
	public static readonly string SHOP_MESSAGE = "SHOP_MESSAGE";
	public static readonly string USERBOX_MESSAGE = "USERBOX_MESSAGE";
	/// <summary>
	/// SetupManager stores the account id here with SetInt, cast down to int from the response. It
	/// stores the password under PASSWORD with SetString, then saves both.
	/// </summary>
	public static readonly string USER_ID = "USER_ID";
	public static readonly string PASSWORD = "PASSWORD";
	public static readonly string SPECIAL_STAGE_MESSAGE = "SPECIAL_STAGE_MESSAGE";
	public static readonly string OFFICE_MESSAGE = "OFFICE_MESSAGE";
	public static readonly string OFFICE_POWERUP_MESSAGE = "OFFICE_POWERUP_MESSAGE";
	public static readonly string OFFICE_POWERUP_MESSAGE2 = "OFFICE_POWERUP_MESSAGE2";
	public static readonly string OFFICE_GRADEUP_MESSAGE = "OFFICE_GRADEUP_MESSAGE";
	public static readonly string OFFICE_GRADEUP_MESSAGE2 = "OFFICE_GRADEUP_MESSAGE2";
	public static readonly string OFFICE_MEMBER_MESSAGE = "OFFICE_MEMBER_MESSAGE";
	public static readonly string OFFICE_SELL_MESSAGE = "OFFICE_SELL_MESSAGE";
}
