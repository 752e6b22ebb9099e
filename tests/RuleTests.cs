/*
 * Rule tests that drive a running game through the Play helper and check the results on its save
 * state, scene objects and on-screen text. Each test begins with Play.Start and then reaches a
 * round or the menu before it acts. Some tests call the game's own methods directly; others act
 * like a player with clicks, swipes and waits and then read the score or colour balances.
 * CritStrokeGain and RoundsUntilTheOffer repeat play until a crit or a given ad offer comes up,
 * replaying whenever a game over appears.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on, related cases grouped.</summary>
public class RuleTests
{
	/// <summary>
	/// The expected-value arrays below are indexed in the same order as this list, so reordering
	/// either one breaks the pairing.
	/// </summary>
	static readonly string[] Blades = Scenes.BladeNames;

	[Fact]
	public void BladeTables_ScoreGainCritGainAndCritChance()
	{
		Play.Start();
		Play.ToRound();
		var blade = UnityEngine.Object.FindObjectOfType<Blade>();
		var fruit = UnityEngine.Object.FindObjectOfType<Fruit>();
		// Entry i holds the score per slice and the crit gain for Blades[i].
		var gains = new[] { 1, 1, 1, 1, 1, 1, 2, 1, 3, 4 };
		var critGains = new[] { 10, 15, 10, 7, 10, 10, 10, 15, 20, 50 };
		for (int i = 0; i < Blades.Length; i++)
		{
			Play.Save.activeBladeName = Blades[i];
			Play.Save.slowMotionOn = false;
			Assert.Equal(gains[i], fruit.GetScoreGainForBlade());
			Assert.Equal(critGains[i], blade.GetCritGainForBlade());
			// With slow motion off, every blade returns the chance it is given unchanged. With
			// slow motion on, SnakeBlade and ElementalBlade return 1 instead of 8.
			Assert.Equal(16, blade.GetCritChanceForBlade(16));
			Play.Save.slowMotionOn = true;
			Assert.Equal(Blades[i] == "SnakeBlade" || Blades[i] == "ElementalBlade" ? 1 : 8, blade.GetCritChanceForBlade(8));
		}
	}

	/// <summary>Strokes through columns that hold one orb on screen until one crits; its gain.</summary>
	static int CritStrokeGain(bool doubleScore)
	{
		// Each pass sets the multiplier flag again and waits, then looks for a screen column
		// (fruits with the same screen x) in which exactly one fruit is above y -150. That fruit
		// must be inside 0..650, and the column must hold no white orb, so one vertical swipe from
		// 0 to 720 can hit only that fruit.
		Play.Do("wait 2.1");
		while (true)
		{
			// When a round ends, the helper replays and keeps searching, so the loop returns only
			// once a stroke shows CriticalText.
			if (Play.Find<GameOver>("GameOver") != null)
				Play.Do("click Replay", "wait 2.1");
			Play.Save.scoreMultiPlierOn = doubleScore;
			Play.Do("wait 0.1");
			var lone = UnityEngine.Object.FindObjectsOfType<Fruit>().GroupBy(o => Play.Screen(o).x)
				.FirstOrDefault(g => g.Count(o => Play.Screen(o).y > -150) == 1 && g.Any(o => Play.Screen(o).y > 0 && Play.Screen(o).y < 650)
					&& g.All(o => o.name != "WhiteOrb(Clone)"));
			if (lone == null)
				continue;
			var score = Play.Save.currentScore;
			Play.Do($"swipe {lone.Key} 0 {lone.Key} 720 16");
			if (Play.Text("CriticalText") != null)
				return Play.Save.currentScore - score;
		}
	}

	[Fact]
	public void Crits_AddWhatTheTextShowsAndDoubleScoreDoublesIt()
	{
		Play.Start();
		Play.ToRound();
		// With the default blade, the single fruit gives 1 and the crit adds 10. With double score
		// on, both parts double, giving 2 + 20.
		Assert.Equal(1 + 10, CritStrokeGain(false));
		Assert.Equal(2 + 20, CritStrokeGain(true));
	}

	[Fact]
	public void Combos_AddTheCountFromTheThirdHitAndKeepTheLargest()
	{
		Play.Start();
		Play.ToRound();
		Play.SliceThree();
		var combo = Play.Save.maxCombo;
		Assert.Equal("Combo! X" + combo, Play.Text("ComboText"));
		// Every hit from the third onward adds the running count. For example, combo 5 gives 3+4+5
		// = 12. The count passed to Range is combo-2, so it relies on the asserted combo text
		// having a count of at least 2.
		var comboPoints = Enumerable.Range(3, combo - 2).Sum();
		// Whatever remains after one point per orb and the combo points must come from crits,
		// which are worth 10 each with the default blade.
		var critPoints = Play.Save.currentScore - Play.Save.orbsSliced - comboPoints;
		Assert.True(critPoints >= 0 && critPoints % 10 == 0);

		var blade = UnityEngine.Object.FindObjectOfType<Blade>();
		// The method keeps the larger of the stored maximum and its argument.
		Assert.Equal(combo, blade.CheckForMaxCombo(2));
		Assert.Equal(combo + 1, blade.CheckForMaxCombo(combo + 1));
	}

	[Fact]
	public void Colours_WhiteEverySliceAColourAboutOneInThreeIntoBalanceAndRound()
	{
		Play.Start();
		Play.ToRound();
		while (Play.Save.orbsSliced < 60)
			Play.SweepColumns();
		var s = Play.Save;
		Assert.Equal(s.orbsSliced, s.whiteColor);
		// In a fresh save, the round's colour counts equal the balances, so every colour earned
		// went to both places.
		Assert.Equal(new[] { s.currentRedColor, s.currentBlueColor, s.currentYellowColor }, new[] { s.redColor, s.blueColor, s.yellowColor });
		// For 60 slices this allows 10 to 30 colours in total, a loose band around one in three.
		Assert.InRange(s.redColor + s.blueColor + s.yellowColor, s.orbsSliced / 6, s.orbsSliced / 2);
		Assert.True(s.redColor > 0 && s.blueColor > 0 && s.yellowColor > 0);
	}

	[Fact]
	public void PowerUps_ElementalBladesComeFirstAndDurationsGrowByBlade()
	{
		Play.Start();
		Play.ToRound();
		var prefab = UnityEngine.Object.FindObjectOfType<Fruit>().powerUp;
		// Sets the blade before instantiating the power-up prefab, then waits about one frame so
		// that the spawned PowerUps applies it.
		PowerUps Spawn(string blade)
		{
			Play.Save.activeBladeName = blade;
			var powerUp = UnityEngine.Object.Instantiate(prefab).GetComponent<PowerUps>();
			Play.Do("wait 0.0167");
			return powerUp;
		}

		Spawn("FieryBlade");
		Assert.Equal("\nFrenzy!!", Play.Text("PowerUpText"));
		// Frenzy is still on at 7.9 s and off by 8.1 s.
		Play.Do("wait 7.9");
		Assert.True(Play.Save.frenzyOn);
		Play.Do("wait 0.2");
		Assert.False(Play.Save.frenzyOn);
		Spawn("LeafBlade");
		Assert.Equal("\nDouble Score!!", Play.Text("PowerUpText"));
		Play.Do("wait 8.1");
		Spawn("WaterBlade");
		Assert.Equal("\nSlow Motion!", Play.Text("PowerUpText"));
		Assert.Equal(0.6f, Time.timeScale);
		// Slow motion is still on at 8.2 s, then ends within the next 0.2 s, which restores
		// timeScale 1 and clears the text.
		Play.Do("wait 8.2");
		Assert.True(Play.Save.slowMotionOn);
		Play.Do("wait 0.2");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("", Play.Text("PowerUpText"));
		// The three elemental-blade power-ups above leave this counter at 0, while each spawn in
		// the loop below raises it by 1.
		Assert.Equal(0, Play.Save.powerUpsActivated);

		var durations = new (string blade, float frenzy, float doubleScore, float slowMo)[]
			{ ("BasicWhiteBlade", 6, 6, 4), ("VersatileBlade", 8, 8, 5), ("GlimmerBlade", 10, 10, 6), ("ElementalBlade", 10, 10, 6) };
		foreach (var d in durations)
		{
			var powerUp = Spawn(d.blade);
			// ElementalBlade gets the same durations as GlimmerBlade.
			Assert.Equal((d.frenzy, d.doubleScore, d.slowMo), (powerUp.frenzyDuration, powerUp.doubleScoreDuration, powerUp.slowMoDuration));
		}
		Assert.Equal(durations.Length, Play.Save.powerUpsActivated);
	}

	[Fact]
	public void GameOverRewards_ColourByBladeOncePerRound()
	{
		Play.Start();
		Play.ToRound();
		var panel = UnityEngine.Object.FindObjectOfType<LogicManager>().gameOver;
		var rewards = new (string blade, int red, int blue, int yellow)[]
			{ ("BasicWhiteBlade", 0, 0, 0), ("FieryBlade", 25, 0, 0), ("WaterBlade", 0, 25, 0), ("LeafBlade", 0, 0, 25), ("SnakeBlade", 5, 5, 5) };
		foreach (var r in rewards)
		{
			var s = Play.Save;
			s.activeBladeName = r.blade;
			// Each pass zeroes balances and round counts, so the values read back are only what
			// enabling the panel awarded.
			s.redColor = s.blueColor = s.yellowColor = s.currentRedColor = s.currentBlueColor = s.currentYellowColor = 0;
			panel.SetActive(true);
			Assert.Equal((r.red, r.blue, r.yellow), (s.redColor, s.blueColor, s.yellowColor));
			Assert.Equal("+ " + r.red, Play.Text("RedColorText"));
			panel.SetActive(false);
		}
		Play.Save.activeBladeName = "AdaptiveBlade";
		Play.Save.redColor = Play.Save.blueColor = Play.Save.yellowColor = 0;
		panel.SetActive(true);
		// Only the total of 50 is checked for AdaptiveBlade, not how it is split among the
		// colours.
		Assert.Equal(50, Play.Save.redColor + Play.Save.blueColor + Play.Save.yellowColor);
		panel.SetActive(false);

		// With OverTimeOn set, enabling the panel again adds nothing. The game counter shows 6 for
		// the 7 enablings, one per blade above.
		Play.Save.OverTimeOn = true;
		panel.SetActive(true);
		Assert.Equal(50, Play.Save.redColor + Play.Save.blueColor + Play.Save.yellowColor);
		Assert.Equal(rewards.Length + 1, Play.Save.gamesPlayed);
	}

	[Fact]
	public void RoundLength_ByBladeAndTheBestOnlyRises()
	{
		Play.Start();
		Play.ToMenu();
		Play.Save.activeBlade = 7;
		Play.Save.highScore = 500;
		// Blade index 7 gives a round that is still running at 76.9 s and has ended by 77.1 s. No
		// slicing happens, so the best score of 500 stays the same.
		Play.Do("click OnPlayClick", "wait 76.9");
		Assert.Null(Play.Find<GameOver>("GameOver"));
		Play.Do("wait 0.2");
		Assert.Equal("Best: 500", Play.Text("HighScoreText"));
		Assert.Equal(500, Play.Save.highScore);

		var logic = UnityEngine.Object.FindObjectsOfType<GameOver>()[0].logicManager.GetComponent<LogicManager>();
		Play.Save.activeBladeName = "ElementalBlade";
		Assert.Equal(50f, logic.GetGameDurationForBlade());
	}

	/// <summary>Plays rounds, slicing till some red is earned, until the game over offers this bonus.</summary>
	static void RoundsUntilTheOffer(string bonus)
	{
		while (true)
		{
			// Sweeps until some red is earned or the LogicManager is gone, then waits for the game
			// over panel. A round with no red, or with a different offer, is replayed.
			while (Play.Save.currentRedColor == 0 && Play.Find<LogicManager>("LogicManager") != null)
				Play.SweepColumns();
			while (Play.Find<GameOver>("GameOver") == null)
				Play.Do("wait 1");
			if (Play.Text("AdBonusText").Contains(bonus) && Play.Save.currentRedColor > 0)
				return;
			Play.Do("click Replay", "wait 2.1");
		}
	}

	[Fact]
	public void AdBonus_ColourDoubledIntoTheBalancesOrTwentySecondsWithAPowerUp()
	{
		Play.Start();
		Play.ToRound();
		RoundsUntilTheOffer("+ Color x2");
		var s = Play.Save;
		// These are captured before the ad. Afterwards each balance has grown by that round's
		// colour once more, and the text shows twice the round's red, so 4 red gives "+ 8".
		var balances = new[] { s.redColor + s.currentRedColor, s.blueColor + s.currentBlueColor, s.yellowColor + s.currentYellowColor };
		var doubled = "+ " + 2 * s.currentRedColor;
		Play.Do("click WatchAd");
		Assert.Equal(balances, new[] { s.redColor, s.blueColor, s.yellowColor });
		Assert.Equal(doubled, Play.Text("RedColorText"));

		Play.Do("click Replay", "wait 2.1");
		RoundsUntilTheOffer("+20 seconds");
		Play.Do("click WatchAd");
		// This offer restarts play with the timer at 20 and a power-up shown.
		Assert.Equal("20", Play.Text("TimeText"));
		Assert.NotEqual("", Play.Text("PowerUpText"));
	}

	[Fact]
	public void SkippedAds_NoColourInTheShopNoBonusAtGameOver()
	{
		Play.Start();
		Play.ToMenu();
		Play.Do("click OnShopClick", "click EchoBlade", "click SwitchBladeState");
		// Sets the result of the next ad shown to Skipped.
		Advertisement.nextResult = ShowResult.Skipped;
		Play.Do("click WatchAd");
		Assert.Equal("Something went wrong, must've canceled the ad?", Play.Text("PopUpText"));
		Assert.Equal("0", Play.Text("TextRedColor"));
		// The skipped ad is still counted as watched, but it grants no colour.
		Assert.Equal(1, Play.Save.adsWatched);

		// After 63 s the default blade's round has ended and the game over panel shows the ad
		// offer.
		Play.Do("key escape", "click OnPlayClick", "wait 63");
		Advertisement.nextResult = ShowResult.Skipped;
		Play.Do("click WatchAd");
		Assert.StartsWith("Ad bonus \n \n \n Something went wrong", Play.Text("AdBonusText"));
		Assert.NotNull(Play.Find<Button>("Replay"));
		// A skipped bonus starts no new round. Only Replay is left, and OverTimeOn is set.
		Assert.Null(Play.Find<LogicManager>("LogicManager"));
		Assert.True(Play.Save.OverTimeOn);
	}

	[Fact]
	public void Shop_BuyBladeNeedsEveryColourAndSetsOnlyItsOwnBit()
	{
		Play.Start();
		Play.ToMenu();
		Play.Do("click OnShopClick");
		var shop = UnityEngine.Object.FindObjectOfType<ShopInteraction>();
		var s = Play.Save;
		s.redColor = 850;
		s.blueColor = 949;
		s.yellowColor = 100;
		// Blue is one short of the price (949 < 950), so the purchase fails and nothing changes.
		Assert.False(shop.BuyBlade(3, new[] { 850, 950, 100 }));
		Assert.NotNull(Play.Find<Button>("ClosePopUp"));
		Assert.Equal((850, 949, 100, 0, 1), (s.redColor, s.blueColor, s.yellowColor, s.isBladeOwned, s.bladesUnlocked));

		s.blueColor = 950;
		Assert.True(shop.BuyBlade(3, new[] { 850, 950, 100 }));
		// Exact payment leaves each balance at 0. Blade 3 sets only bit 3 (8) and raises
		// bladesUnlocked from 1 to 2.
		Assert.Equal((0, 0, 0, 1 << 3, 2), (s.redColor, s.blueColor, s.yellowColor, s.isBladeOwned, s.bladesUnlocked));
		Assert.True(shop.IsBladeOwned(3));
		Assert.False(shop.IsBladeOwned(0));
		Assert.Equal("0", Play.Text("TextBlueColor"));
		// Unlocking ORs in bit 9, so the mask becomes 8 | 512 = 520.
		shop.UnlockBlade(9);
		Assert.Equal(1 << 3 | 1 << 9, s.isBladeOwned);
	}

	[Fact]
	public void FirstStart_WritesANewSave()
	{
		Play.Start();
		// The save is stored encrypted under "savefile1" and decrypts to a default SaveState.
		Assert.Equal(Helper.Serialize(new SaveState()), Helper.DecryptString(PlayerPrefs.GetString("savefile1")));
		Assert.Equal("BasicWhiteBlade", Play.Save.activeBladeName);
	}

	[Fact]
	public void SignInRefused_MenuShowsTheErrorPopUpsAndMilestonesWaitForASignIn()
	{
		Play.Start();
		GooglePlayGames.PlayGamesPlatform.signInRefused = true;
		Play.ToMenu();
		// With sign-in refused, both menu buttons show a sign-in message, and a game count of 1
		// reports no achievement.
		Assert.False(AchievementService.Instance.IsConnectedToGoogleServices);
		Play.Do("click AchievementButton");
		Assert.Equal("Sign in to Google Play to see the achievements", Play.Text("Message"));
		Play.Do("click ClosePopUp", "click LeaderboardsButton");
		Assert.Equal("Sign in to Google Play to see the leaderboards", Play.Text("Message"));
		Play.Save.gamesPlayed = 1;
		Play.Do("wait 0.1");
		Assert.Empty(Social.achievements);

		Play.Save.gamesPlayed = 2;
		SaveManager.Instance.Save();
		// After the save holding two games is reloaded on a restart, the total-games achievement
		// is reported.
		Play.Start(keepSave: true);
		Play.Do("wait 0.1");
		Assert.Contains("ACHIEVEMENT_ID_GAMES_TOTAL_ONE", Social.achievements);
	}
}
