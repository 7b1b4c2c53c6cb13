using UnityEngine;
 
/// <summary>
/// Static constants
/// </summary>
public static class Constants
{
    #region Settings
 
    /// <summary>
    /// Code that looks values up by these strings relies on their exact text, so renaming a string
    /// breaks those lookups.
    /// </summary>
    public static string Setting_ColorMode = "ColorMode";
    public static string Setting_VFXSound = "VFXSound";
    public static string Setting_MusicSound = "MusicSound";
    public static string Setting_PlayerName = "PlayerName";
 
    #endregion
 
    #region  Resourses
 
    public static string Resourses_SettingsPath = "SkinsSettings";
    public static string Resourses_AchievementsPath = "Achievements";
    public static string Resourses_DailyChallengePath = "DailyChallenge";
    /// <summary>
    /// The cube and trail paths end with a slash, so a skin name can follow directly.
    /// </summary>
    public static string Resourses_CubeSkinsPath = "Skins/Cubes/";
    public static string Resourses_TrailSkinsPath = "Skins/Trails/";
    public static string Skin_SelectedCubeSkin = "SelectedCubeSkin";
    public static string Skin_SelectedTrailSkin = "SelectedTrailSkin";
    
 
    #endregion
 
    #region Bonuses
 
    /// <summary>
    /// A perfect jump pays 25 score and 5 currency, against 10 score and 2 currency for jumping
    /// over a tower.
    /// </summary>
    public static int BonusScore_PerfectJump = 25;
    public static int BonusScore_JumpOverTower = 10;
    public static int BonusCurrency_JumpOverTower = 2;
    public static int BonusCurrency_PerfectJump = 5;
 
    #endregion
 
    #region Currency
 
    public static string Currency_GameCurrency = "GameCurrency";
 
    #endregion
 
    #region Bool

    /// <summary>
    /// The string differs from the field name, so values are found by "IsPlayerCreated".
    /// </summary>
    public static string Bool_IsPlayerCreatedOnServer = "IsPlayerCreated";
    public static string Bool_IsTokenSended = "IsTokenSended";
    public static string Bool_IsFirstLaunch = "IsFirstLaunch";
 
    #endregion
 
    #region Challenges
 
    public static string Challenge_HourChallenge = "HourChallenge";
    /// <summary>
    /// This holds the same text as Resourses_DailyChallengePath.
    /// </summary>
    public static string Challenge_DailyChallenge = "DailyChallenge";
    public static string DailyChallenge_CurrentDay = "CurrentDay";
 
    #endregion

    #region DataPref

    public static string DataPref_SingleRecordsData = "SingleRecordsData";
    public static string DataPref_TotalRecordsData = "TotalRecordsData";
    public static string DataPref_CurrentUserData = "CurrentUserData";
 
    #endregion
}
