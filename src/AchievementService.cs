using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Singleton that signs in to Google Play Games and reports milestone achievements from the shared
/// save state every frame.
/// </summary>
public class AchievementService : MonoBehaviour
{
    public static AchievementService Instance { get; set; }

    public bool IsConnectedToGoogleServices = false;

    public SaveState saveState;

    void Start()
    {
        // Needs SaveManager to exist before this Start runs, as the save state is read once here
        // and kept.
        saveState = SaveManager.Instance.saveState;

        DontDestroyOnLoad(gameObject);
        Instance = this;

        // The Play Games platform must be activated before Social calls, so Social.localUser
        // routes to it.
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.DebugLogEnabled = true;

        ConnectToGooglePlayServices();
    }

    void Update()
    {
        CheckForAchievementsProgress();
    }

    void ConnectToGooglePlayServices()
    {
        Debug.Log("Connecting ...");
        if (IsConnectedToGoogleServices == false)
        {
            Debug.Log("Connecting 2...");
            // Sign-in is asynchronous; the flag only flips once the callback runs.
            Social.localUser.Authenticate((success) => { IsConnectedToGoogleServices = success; });
        }
    }

    /// <summary>
    /// Each check is an exact equality, so a milestone is reported only on frames where the counter
    /// sits on that value; a counter that jumps past it never reports. While it sits there, the
    /// report repeats every frame.
    /// </summary>
    void CheckForAchievementsProgress()
    {
        if (saveState.adsWatched == 1)
            Social.ReportProgress("ACHIEVEMENT_ID_AD_TOTAL_ONE", 100.0f, (success) => { });
        if (saveState.adsWatched == 50)
            Social.ReportProgress("ACHIEVEMENT_ID_AD_TOTAL_50", 100.0f, (success) => { });
        if (saveState.adsWatched == 500)
            Social.ReportProgress("ACHIEVEMENT_ID_AD_TOTAL_500", 100.0f, (success) => { });
        if (saveState.gamesPlayed == 1)
            Social.ReportProgress("ACHIEVEMENT_ID_GAMES_TOTAL_ONE", 100.0f, (success) => { });
        if (saveState.gamesPlayed == 50)
            Social.ReportProgress("ACHIEVEMENT_ID_GAME_TOTAL_50", 100.0f, (success) => { });
        if (saveState.gamesPlayed == 500)
            Social.ReportProgress("ACHIEVEMENT_ID_GAME_TOTAL_500", 100.0f, (success) => { });
        if (saveState.orbsSliced == 5000)
            Social.ReportProgress("ACHIEVEMENT_ID_ORBS_TOTAL_FIVE_THOUSAND", 100.0f, (success) => { });
        if (saveState.orbsSliced == 50000)
            Social.ReportProgress("ACHIEVEMENT_ID_ORBS_TOTAL_50K", 100.0f, (success) => { });
        if (saveState.orbsSliced == 500000)
            Social.ReportProgress("ACHIEVEMENT_ID_ORBS_TOTAL_500K", 100.0f, (success) => { });
        if (saveState.powerUpsActivated == 250)
            Social.ReportProgress("ACHIEVEMENT_ID_BOOSTERS_TOTAL_250", 100.0f, (success) => { });
        if (saveState.powerUpsActivated == 2500)
            Social.ReportProgress("ACHIEVEMENT_ID_BOOSTERS_TOTAL_2500", 100.0f, (success) => { });
        if (saveState.powerUpsActivated == 25000)
            Social.ReportProgress("ACHIEVEMENT_ID_BOOSTERS_TOTAL_25K", 100.0f, (success) => { });
        if (saveState.bladesUnlocked == 2)
            Social.ReportProgress("ACHIEVEMENT_ID_BLADES_TOTAL_TWO", 100.0f, (success) => { });
        if (saveState.bladesUnlocked == 5)
            Social.ReportProgress("ACHIEVEMENT_ID_BLADES_TOTAL_FIVE", 100.0f, (success) => { });
        if (saveState.bladesUnlocked == 10)
            Social.ReportProgress("ACHIEVEMENT_ID_BLADES_TOTAL_TEN", 100.0f, (success) => { });
        // Only combo 8 is checked, so a max combo that passes 8 without landing on it is never
        // reported.
        if (saveState.maxCombo == 8)
            Social.ReportProgress("ACHIEVEMENT_ID_COMBO_TOTAL_EIGHT", 100.0f, (success) => { });
        if (saveState.bladesUnlocked == 12)
            Social.ReportProgress("ACHIEVEMENT_ID_BLADES_TOTAL_TWELVE", 100.0f, (success) => { });
        if (saveState.bladesUnlocked == 20)
            Social.ReportProgress("ACHIEVEMENT_ID_BLADES_TOTAL_TWENTY", 100.0f, (success) => { });
    }
}
