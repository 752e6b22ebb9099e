/*
 * Grants Google Play Games achievements from the save's running totals. Start activates the Play
 * Games platform behind Unity's Social API and begins sign-in. After that, Update compares the
 * counters in the shared SaveState against fixed milestones on every frame and asks
 * ReportAchievement to unlock each one reached. Sign-in and reports both finish through callbacks,
 * which set IsConnectedToGoogleServices and fill the reported set.
 */
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementService : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start rather than Awake, so it stays null until this object's first frame.
    /// </summary>
    public static AchievementService Instance { get; set; }

    public bool IsConnectedToGoogleServices = false;

    public SaveState saveState;

    /// <summary>
    /// Achievements whose report succeeded in this run.
    /// </summary>
    HashSet<string> reported = new HashSet<string>();

    void Start()
    {
        // SaveManager.Instance must already be set when Start runs, or this line throws before
        // sign-in begins.
        saveState = SaveManager.Instance.saveState;

        DontDestroyOnLoad(gameObject);
        Instance = this;

        // Activate installs Play Games as Social.Active, which the Social calls below and in
        // ReportAchievement depend on, so it has to come before ConnectToGooglePlayServices.
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.DebugLogEnabled = true;

        ConnectToGooglePlayServices();
    }

    void Update()
    {
        // Checked every frame, so a milestone is picked up on the frame its counter crosses it.
        CheckForAchievementsProgress();
    }

    void ConnectToGooglePlayServices()
    {
        Debug.Log("Connecting ...");
        if (IsConnectedToGoogleServices == false)
        {
            Debug.Log("Connecting 2...");
            // The callback runs later; a failed sign-in leaves the flag false, and nothing here
            // calls this method again.
            Social.localUser.Authenticate((success) => { IsConnectedToGoogleServices = success; });
        }
    }

    /// <summary>
    /// A milestone counts once the counter reaches or passes its value. It is reported every frame
    /// until a report succeeds, so one reached before sign-in is granted once signed in.
    /// </summary>
    void CheckForAchievementsProgress()
    {
        if (saveState.adsWatched >= 1)
            ReportAchievement("ACHIEVEMENT_ID_AD_TOTAL_ONE");
        if (saveState.adsWatched >= 50)
            ReportAchievement("ACHIEVEMENT_ID_AD_TOTAL_50");
        if (saveState.adsWatched >= 500)
            ReportAchievement("ACHIEVEMENT_ID_AD_TOTAL_500");
        if (saveState.gamesPlayed >= 1)
            ReportAchievement("ACHIEVEMENT_ID_GAMES_TOTAL_ONE");
        if (saveState.gamesPlayed >= 50)
            ReportAchievement("ACHIEVEMENT_ID_GAME_TOTAL_50");
        if (saveState.gamesPlayed >= 500)
            ReportAchievement("ACHIEVEMENT_ID_GAME_TOTAL_500");
        if (saveState.orbsSliced >= 5000)
            ReportAchievement("ACHIEVEMENT_ID_ORBS_TOTAL_FIVE_THOUSAND");
        if (saveState.orbsSliced >= 50000)
            ReportAchievement("ACHIEVEMENT_ID_ORBS_TOTAL_50K");
        if (saveState.orbsSliced >= 500000)
            ReportAchievement("ACHIEVEMENT_ID_ORBS_TOTAL_500K");
        if (saveState.powerUpsActivated >= 250)
            ReportAchievement("ACHIEVEMENT_ID_BOOSTERS_TOTAL_250");
        if (saveState.powerUpsActivated >= 2500)
            ReportAchievement("ACHIEVEMENT_ID_BOOSTERS_TOTAL_2500");
        if (saveState.powerUpsActivated >= 25000)
            ReportAchievement("ACHIEVEMENT_ID_BOOSTERS_TOTAL_25K");
        if (saveState.bladesUnlocked >= 2)
            ReportAchievement("ACHIEVEMENT_ID_BLADES_TOTAL_TWO");
        if (saveState.bladesUnlocked >= 5)
            ReportAchievement("ACHIEVEMENT_ID_BLADES_TOTAL_FIVE");
        if (saveState.bladesUnlocked >= 10)
            ReportAchievement("ACHIEVEMENT_ID_BLADES_TOTAL_TEN");
        if (saveState.maxCombo >= 8)
            ReportAchievement("ACHIEVEMENT_ID_COMBO_TOTAL_EIGHT");
        if (saveState.bladesUnlocked >= 12)
            ReportAchievement("ACHIEVEMENT_ID_BLADES_TOTAL_TWELVE");
        if (saveState.bladesUnlocked >= 20)
            ReportAchievement("ACHIEVEMENT_ID_BLADES_TOTAL_TWENTY");
    }

    void ReportAchievement(string achievementID)
    {
        if (!reported.Contains(achievementID))
            Social.ReportProgress(achievementID, 100.0f, (success) => { if (success) reported.Add(achievementID); });
    }
}
