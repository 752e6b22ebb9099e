// Stand-ins for the Unity Ads and Google Play Games plug-ins, not those services: no ad is shown
// and no one signs in to a server. An ad finishes unless the host sets another result for the next
// one, and the result comes back at the next frame, after Show's caller has returned; sign-in
// succeeds unless the host refuses it; reports are recorded and the Show...UI calls print them.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Host side: what the next ad answers.</summary>
        public static ShowResult nextResult = ShowResult.Finished;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId) => isInitialized = true;

        public static bool IsReady(string placementId) => isInitialized;

        static Action closed;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            var result = nextResult;
            nextResult = ShowResult.Finished;
            Debug.Log("Ad " + placementId + ": " + result);
            closed = () => showOptions.resultCallback?.Invoke(result);
        }

        /// <summary>The ad closes: its result is handed back.</summary>
        internal static void Close()
        {
            var callback = closed;
            closed = null;
            callback?.Invoke();
        }

        internal static void Reset()
        {
            isInitialized = false;
            closed = null;
            nextResult = ShowResult.Finished;
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;

        /// <summary>Host side: sign-in answers no.</summary>
        public static bool signInRefused;

        /// <summary>Social is always this platform here, so there is nothing to switch.</summary>
        public static void Activate()
        {
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !PlayGamesPlatform.signInRefused;
            callback(authenticated);
        }
    }
}

namespace UnityEngine
{
    /// <summary>Reports count only for a signed-in player, as the service's would.</summary>
    public static class Social
    {
        public static LocalUser localUser = new LocalUser();
        public static SortedSet<string> achievements = new SortedSet<string>();
        public static Dictionary<string, long> scores = new Dictionary<string, long>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (localUser.authenticated && progress >= 100)
                achievements.Add(achievementID);
            callback(localUser.authenticated);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated)
                scores[board] = Math.Max(score, scores.GetValueOrDefault(board));
            callback(localUser.authenticated);
        }

        public static void ShowAchievementsUI() => Debug.Log("Achievements unlocked: " + string.Join(", ", achievements));

        public static void ShowLeaderboardUI() => Debug.Log("Best scores: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));

        internal static void Reset()
        {
            localUser = new LocalUser();
            achievements.Clear();
            scores.Clear();
            PlayGamesPlatform.signInRefused = false;
        }
    }
}
