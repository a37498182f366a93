/*
 * Holds string constants for the game: short page names, six-character opaque codes under Adjust_
 * names, and readable event names under FireBase_ names, plus one static method with an empty
 * body. Every member is static, so the class keeps no per-instance state and callers read values
 * straight off the type. The fields are static readonly rather than const, so their values are
 * read at run time and cannot be used as switch case labels or attribute arguments.
 */
using UnityEngine;
public class ADPlatform{
	/// <summary>
	/// The body is empty: a call returns at once and eventType is never read.
	/// </summary>
	public static void AutoShowInterstitial(string eventType){
	}
	/// <summary>
	/// PAGE_ values are compared as plain strings, and == on strings in C# is ordinal and
	/// case-sensitive, so the exact text of each value must be kept.
	/// </summary>
	public static readonly string PAGE_HOME = "home";
	public static readonly string PAGE_MAIN = "main";
	public static readonly string PAGE_SWITCHIN = "switchin";
	public static readonly string PAGE_PAY = "pay";
	public static readonly string PAGE_SPLASH = "splash";
	public static readonly string PAGE_EXIT = "exit";
	public static readonly string PAGE_PAUSE = "pause";
	public static readonly string PAGE_SUCCESS = "success";
	public static readonly string PAGE_GIFT = "gift";
	public static readonly string PAGE_LOADING = "loading";
	public static readonly string PAGE_SIGNIN = "signin";
	public static readonly string PAGE_NOACTION = "noaction";
	public static readonly string PAGE_FREE = "free";
	public static readonly string PAGE_WIN = "win";
	/// <summary>
	/// The value is "failed", not "fail", so any text match must use the value rather than a word
	/// taken from the field name.
	/// </summary>
	public static readonly string PAGE_FAIL = "failed";
	/// <summary>
	/// This one uses camel case, as do freeCoin, ivSetting, ivExit, ivPause and signinDouble, while
	/// the other PAGE_ values are all lower case; "turntable" would not equal this value.
	/// </summary>
	public static readonly string PAGE_TURNTABLE = "turnTable";
	public static readonly string PAGE_TICKETS = "tickets";
	public static readonly string PAGE_FREECOIN = "freeCoin";
	public static readonly string PAGE_CHEST = "chest";
    public static readonly string PAGE_INFINITY = "infinity";
    public static readonly string PAGE_IVSETTING = "ivSetting";
     public static readonly string PAGE_IVEXIT = "ivExit";
    public static readonly string PAGE_IVPAUSE= "ivPause";
	public static readonly string PAGE_SIGNDOUBLE = "signinDouble";
	/// <summary>
	/// Every Adjust_ value is a six-character lower-case alphanumeric code with no readable
	/// meaning, so the field name is the only link between a code and its purpose, and each code
	/// must be copied exactly.
	/// </summary>
	public static readonly string Adjust_IAP_Event = "f5gl40";
	/// <summary>
	/// Most Adjust_ entries come in _Event and _User pairs sharing a suffix, each side with its own
	/// code.
	/// </summary>
	public static readonly string Adjust_IAP_User = "ns8q89";
	public static readonly string Adjust_Removead_Event = "ku6e91";
	public static readonly string  Adjust_Removead_User = "olc8no";
	public static readonly string	Adjust_Iap30_Event	="4bd7f3";
	public static readonly string	Adjust_Iap30_User	="jhj647";
	public static readonly string
	Adjust_Iap299_Event	="6ffhi8";
	public static readonly string
	Adjust_Iap299_User	="a6rgxl";
	public static readonly string
	Adjust_Iap1699_Event="sr10jy";
	public static readonly string
    Adjust_Iap1699_User	="inu57u";
	public static readonly string	
    Adjust_Login3days_Event="d3dm6h";
	public static readonly string
    Adjust_Login3days_User="xuvaa2";
	public static readonly string	
    Adjust_Launch_Event	="kv0r6d";
	public static readonly string	
    Adjust_Launch_User="p681ph";
	public static readonly string	
    Adjust_RewardAds_Event= "7s2dtj";
	public static readonly string	
    Adjust_RewardAds_User="tyria5";
	public static readonly string	
    Adjust_UIAds_Event	= "rb9yis";
	public static readonly string	
    Adjust_UIAds_User	="fqq7yk";
	public static readonly string	
    Adjust_Openchest_Event="vqf5yz";
	public static readonly string	
    Adjust_Openchest_User="tn06fm";
	public static readonly string	
    Adjust_Level41_Event=  "3vplk5";
	public static readonly string
	Adjust_Level41_User=   "gio1td";
	public static readonly string
	Adjust_Level9_Event=   "lvk2np";
	public static readonly string
	Adjust_Level9_User=    "s93orc";
	public static readonly string
	Adjust_Level3_Event=   "xnvto4";
	public static readonly string
	Adjust_Level3_User=    "22jyum";
	public static readonly string
	Adjust_OfflineAds_Event=    "dfgxmq";
	public static readonly string
	Adjust_OfflineAds_User=     "2gexyd";
	public static readonly string
	Adjust_TotalRewardAds_Event="hmh845";
	public static readonly string	
	Adjust_InsAds_Event="8s3pc6";
	/// <summary>
	/// From here through FireBase_InsAds_Event each value equals the field name without its
	/// FireBase_ prefix, so the sent text leads straight back to its field.
	/// </summary>
	public static readonly string FireBase_LaunchGame="LaunchGame";
	/// <summary>
	/// In these level names the trailing N is literal text in the value, unlike the _N fields from
	/// FireBase_UseItem123In_Level_N on, whose values end in an underscore.
	/// </summary>
	public static readonly string FireBase_ChooseGamelevel_N="ChooseGamelevel_N";
	public static readonly string FireBase_EnterGamelevel_N="EnterGamelevel_N";
	public static readonly string FireBase_PassGamelevel_N="PassGamelevel_N";
	public static readonly string FireBase_FailsGamelevel_N="FailsGamelevel_N";
	public static readonly string FireBase_GetOnestarlevel_N="GetOnestarlevel_N";
	public static readonly string FireBase_GetTwostarlevel_N="GetTwostarlevel_N";
	public static readonly string FireBase_GetThreestarlevel_N="GetThreestarlevel_N";
	public static readonly string FireBase_GetGoldOFFline="GetGoldOFFline";
	public static readonly string FireBase_GetGoldOFFlineAD="GetGoldOFFlineAD";
	public static readonly string FireBase_GetGoldDailyAD="GetGoldDailyAD";
	public static readonly string FireBase_GetGoldDoubleAD="GetGoldDoubleAD";
	public static readonly string FireBase_GetGoldChest="GetGoldChest";
	public static readonly string FireBase_GetGoldIAP="GetGoldIAP";
	public static readonly string FireBase_GetGoldSignIn="GetGoldSignIn";
	public static readonly string FireBase_GetGoldALL="GetGoldALL";
	/// <summary>
	/// Numbered runs stop at fixed counts: six CostGoldItem, ten PurchaseIAP, six PurchaselItem and
	/// six UseItem names, so an index outside those ranges has no constant here.
	/// </summary>
	public static readonly string FireBase_CostGoldItem_1="CostGoldItem_1";
	public static readonly string FireBase_CostGoldItem_2="CostGoldItem_2";
	public static readonly string FireBase_CostGoldItem_3="CostGoldItem_3";
	public static readonly string FireBase_CostGoldItem_4="CostGoldItem_4";
	public static readonly string FireBase_CostGoldItem_5="CostGoldItem_5";
	public static readonly string FireBase_CostGoldItem_6="CostGoldItem_6";
	public static readonly string FireBase_CostGoldRevive="CostGoldRevive";
	public static readonly string FireBase_PurchaseIAP_1="PurchaseIAP_1";
	public static readonly string FireBase_PurchaseIAP_2="PurchaseIAP_2";
	public static readonly string FireBase_PurchaseIAP_3="PurchaseIAP_3";
	public static readonly string FireBase_PurchaseIAP_4="PurchaseIAP_4";
	public static readonly string FireBase_PurchaseIAP_5="PurchaseIAP_5";
	public static readonly string FireBase_PurchaseIAP_6="PurchaseIAP_6";
	public static readonly string FireBase_PurchaseIAP_7="PurchaseIAP_7";
	public static readonly string FireBase_PurchaseIAP_8="PurchaseIAP_8";
	public static readonly string FireBase_PurchaseIAP_9="PurchaseIAP_9";
	public static readonly string FireBase_PurchaseIAP_10="PurchaseIAP_10";
	/// <summary>
	/// The value is spelled exactly PurchaselItem_, which a text search for PurchaseItem will not
	/// find.
	/// </summary>
	public static readonly string FireBase_PurchaselItem_1="PurchaselItem_1";
	public static readonly string FireBase_PurchaselItem_2="PurchaselItem_2";
	public static readonly string FireBase_PurchaselItem_3="PurchaselItem_3";
	public static readonly string FireBase_PurchaselItem_4="PurchaselItem_4";
	public static readonly string FireBase_PurchaselItem_5="PurchaselItem_5";
	public static readonly string FireBase_PurchaselItem_6="PurchaselItem_6";
	public static readonly string FireBase_UseItem_1="UseItem_1";
	public static readonly string FireBase_UseItem_2="UseItem_2";
	public static readonly string FireBase_UseItem_3="UseItem_3";
	public static readonly string FireBase_UseItem_4="UseItem_4";
	public static readonly string FireBase_UseItem_5="UseItem_5";
	public static readonly string FireBase_UseItem_6="UseItem_6";
	/// <summary>
	/// Click and Finish names come in pairs for the offline, daily, item, double, turntable and
	/// float-pack ads, and for the scroll ad at the end of the class.
	/// </summary>
	public static readonly string FireBase_ClickOfflineAD="ClickOfflineAD";
	public static readonly string FireBase_FinishOfflineAD="FinishOfflineAD";
	public static readonly string FireBase_ClickDailyAD="ClickDailyAD";
	public static readonly string FireBase_FinishDailyAD="FinishDailyAD";
	public static readonly string FireBase_ClickItemAD="ClickItemAD";
	public static readonly string FireBase_FinishItemAD="FinishItemAD";
	public static readonly string FireBase_ClickDoubleAD="ClickDoubleAD";
	public static readonly string FireBase_FinishDoubleAD="FinishDoubleAD";
	public static readonly string FireBase_GetGoldTurntable="GetGoldTurntable";
	public static readonly string FireBase_GetGoldWindouble="GetGoldWindouble";
	public static readonly string FireBase_ClickTurntableAD="ClickTurntableAD";
	public static readonly string FireBase_FinishTurntableAD="FinishTurntableAD";
	public static readonly string FireBase_ClickFloatPackAD="ClickFloatPackAD";
	public static readonly string FireBase_FinishFloatPackAD="FinishFloatPackAD";
	/// <summary>
	/// These thirty fields, ending at FireBase_InsAds_Event, repeat in the same order the suffixes
	/// of the thirty Adjust_ fields, so each readable value shows which opaque Adjust_ code shares
	/// its suffix.
	/// </summary>
	public static readonly string FireBase_IAP_Event= "IAP_Event";
    public static readonly string FireBase_IAP_User= "IAP_User";
    public static readonly string FireBase_Removead_Event="Removead_Event";
    public static readonly string FireBase_Removead_User="Removead_User";
    public static readonly string FireBase_Iap30_Event	="Iap30_Event";
    public static readonly string FireBase_Iap30_User="Iap30_User";
    public static readonly string	FireBase_Iap299_Event	="Iap299_Event";
    public static readonly string FireBase_Iap299_User	="Iap299_User";
    public static readonly string FireBase_Iap1699_Event	="Iap1699_Event";
    public static readonly string FireBase_Iap1699_User="Iap1699_User";
    public static readonly string	FireBase_Login3days_Event="Login3days_Event";
    public static readonly string FireBase_Login3days_User="Login3days_User";
    public static readonly string	FireBase_Launch_Event	="Launch_Event";
    public static readonly string FireBase_Launch_User="Launch_User";
    public static readonly string	FireBase_RewardAds_Event	 ="RewardAds_Event";
    public static readonly string FireBase_RewardAds_User="RewardAds_User";
    public static readonly string	FireBase_UIAds_Event= "UIAds_Event";
    public static readonly string FireBase_UIAds_User	="UIAds_User";
    public static readonly string	FireBase_Openchest_Event	="Openchest_Event";
    public static readonly string FireBase_Openchest_User="Openchest_User";
    public static readonly string	FireBase_Level41_Event	= "Level41_Event";
	public static readonly string  FireBase_Level41_User	= "Level41_User";
	public static readonly string  FireBase_Level9_Event	= "Level9_Event";
	public static readonly string  FireBase_Level9_User	= "Level9_User";
	public static readonly string  FireBase_Level3_Event	= "Level3_Event";
	public static readonly string  FireBase_Level3_User	= "Level3_User";
	public static readonly string	FireBase_OfflineAds_Event	= "OfflineAds_Event";
	public static readonly string  FireBase_OfflineAds_User	= "OfflineAds_User";
	public static readonly string	FireBase_TotalRewardAds_Event	= "TotalRewardAds_Event";
	public static readonly string	FireBase_InsAds_Event	= "InsAds_Event";
	/// <summary>
	/// From here a value no longer has to match its field name: these prefixes write "in" in lower
	/// case, drop the underscore before Level and end in an underscore, so
	/// FireBase_UseItem123In_Level_N + 4 gives "UseItem123inLevel_4".
	/// </summary>
	public static readonly string	FireBase_UseItem123In_Level_N	= "UseItem123inLevel_";
	public static readonly string	FireBase_UseItem456In_Level_N	= "UseItem456inLevel_";
	public static readonly string	FireBase_PurchaseItem123In_Level_N	= "PurchaseItem123inLevel_";
	public static readonly string	FireBase_PurchaseItem456In_Level_N	= "PurchaseItem456inLevel_";
	public static readonly string	FireBase_EnterGameUser_Level_N	= "EnterGameUser_Level_";
	/// <summary>
	/// The value starts with Enter, which the field name does not, so a search by name text and a
	/// search by value text give different results.
	/// </summary>
	public static readonly string	FireBase_EndlessUser_Level_N	= "EnterEndlessUser_Level_";
	public static readonly string	FireBase_UseLevelUpSkill_1	= "UseLevelUpSkill_1";
	public static readonly string	FireBase_UseLevelUpSkill_2	= "UseLevelUpSkill_2";
	public static readonly string	FireBase_UseLevelUpSkill_3	= "UseLevelUpSkill_3";
	public static readonly string	FireBase_CostLevelUpAll	= "CostLevelUpAll";
	/// <summary>
	/// The value ends in an underscore and takes a number, so "UseSkin_" + 2 gives "UseSkin_2".
	/// </summary>
	public static readonly string	FireBase_UseSkin_N	= "UseSkin_";
	public static readonly string	FireBase_CostSkinAll	= "CostSkinAll";
	public static readonly string	FireBase_EnterEndlessLevel_N	= "EnterEndlessLevel_";
	public static readonly string	FireBase_PassEndlessLevel_N	= "PassEndlessLevel_";
	public static readonly string	FireBase_GetGoldInEndless	= "GetGoldInEndless";
	public static readonly string	FireBase_GetGoldInAllLevel	= "GetGoldInAllLevel";
	public static readonly string	FireBase_GetBuffGoldinEndless	= "GetBuffGoldinEndless";
	public static readonly string	FireBase_GetSignGold	= "GetSignGold";
	/// <summary>
	/// The field name has no _N suffix, yet the value ends in an underscore like the prefixes
	/// above, so appending a count gives "Revive_1".
	/// </summary>
	public static readonly string	FireBase_Revive	= "Revive_";
	/// <summary>
	/// Only skins 3 to 6 have a PurchaseSkin field.
	/// </summary>
	public static readonly string	FireBase_PurchaseSkin_3	= "PurchaseSkin_3";
	public static readonly string	FireBase_PurchaseSkin_4	= "PurchaseSkin_4";
	public static readonly string	FireBase_PurchaseSkin_5	= "PurchaseSkin_5";
	public static readonly string	FireBase_PurchaseSkin_6	= "PurchaseSkin_6";
	/// <summary>
	/// The scroll ad pair follows the same Click and Finish naming as the ad pairs above.
	/// </summary>
	public static readonly string	FireBase_ClickScrollAD	= "ClickScrollAD";
	public static readonly string	FireBase_FinishScrollAD	= "FinishScrollAD";
}
