/*
 * Plays the game with the Play helper's text commands (wait, click, key, swipe, move), which step
 * the frame loop, and then checks scene names, label texts, save fields and audio sources. Each
 * test begins with Play.Start, which gives it a new PlayerPrefs file and a seeded Random. Most
 * tests then call Play.ToMenu or Play.ToRound to reach their starting point. Play.Save is the live
 * SaveManager object, while Stored decodes what was last written to PlayerPrefs, so a check on
 * Stored shows that a change was saved and not only made in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of ../shared/DESIGN.md, played from the Preloader as a player would.</summary>
public class JobTests
{
	static SaveState Stored => Helper.Deserialize<SaveState>(Helper.DecryptString(PlayerPrefs.GetString("savefile1")));

	/// <summary>
	/// First throws when no sound has the name, so a renamed sound fails the test at this lookup.
	/// </summary>
	static AudioSource Source(string name) => AudioManager.instance.sounds.First(s => s.name == name).source;

	/// <summary>
	/// Several themes start with "Level"; the test does not fix which one plays, so this gives
	/// whichever is playing, or null.
	/// </summary>
	static AudioSource PlayingLevelTheme => AudioManager.instance.sounds.Where(s => s.name.StartsWith("Level")).Select(s => s.source).FirstOrDefault(s => s.isPlaying);

	static bool LevelThemePlaying => PlayingLevelTheme != null;

	[Fact]
	public void Splash_LogoFadesAndTheMenuOpensWithTheManagersReady()
	{
		Play.Start();
		Play.Do("wait 2");
		Assert.Equal(0f, Play.Find<CanvasGroup>("Logo").alpha);
		Play.Do("wait 1.5");
		// A precision of 1 compares after rounding to one decimal, so any alpha from about 0.45 to
		// 0.55 passes at 3.5 s.
		Assert.Equal(0.5f, Play.Find<CanvasGroup>("Logo").alpha, 1);
		Assert.Equal("Preloader", Play.Scene);
		// This makes 4.1 s in all; Play.ToMenu waits 4.5 s to reach the same point.
		Play.Do("wait 0.6");

		Assert.Equal("Menu", Play.Scene);
		Assert.Equal("Best: 0", Play.Text("HighScore"));
		Assert.True(PlayerPrefs.HasKey("savefile1"));
		Assert.All(AudioManager.instance.sounds, s => Assert.NotNull(s.source));
		Assert.True(AchievementService.Instance.IsConnectedToGoogleServices);
	}

	[Fact]
	public void Save_StoredEncryptedAndLoadedAtTheNextStart()
	{
		Play.Start();
		Play.ToMenu();
		Play.Do("click SoundEffectsOn");
		// The stored string is encrypted, so a field name must not appear in it as plain text.
		Assert.DoesNotContain("soundEffectsOn", PlayerPrefs.GetString("savefile1"));

		// The restart reuses the same file, so a false value here shows that the toggle outlived
		// the restart.
		Play.Start(keepSave: true);
		Assert.False(Play.Save.soundEffectsOn);
		Play.Save.redColor = 12;
		// A field changed on the live object reaches PlayerPrefs only once SendSaveState runs; the
		// next restart reads 12 back.
		SaveManager.Instance.SendSaveState(0);
		Play.Start(keepSave: true);
		Assert.Equal(12, Play.Save.redColor);

		SaveManager.Instance.DeleteSaves();
		Assert.False(PlayerPrefs.HasKey("savefile1"));
	}

	[Fact]
	public void Navigation_MenuToEachSceneAndBackByButtonAndEscape()
	{
		Play.Start();
		Play.ToMenu();
		Play.Do("click OnShopClick");
		Assert.Equal("Shop", Play.Scene);
		Play.Do("click OnBackClick");
		Assert.Equal("Menu", Play.Scene);
		// Escape in the Shop does what its back button does.
		Play.Do("click OnShopClick", "key escape");
		Assert.Equal("Menu", Play.Scene);
		Play.Do("click OnAboutClick");
		Assert.Equal("Credits", Play.Scene);
		Play.Do("key escape");
		Assert.Equal("Menu", Play.Scene);
		Play.Do("click OnAboutClick", "click BackToMainMenu", "click LookAtMenu");
		Assert.Equal("Menu", Play.Scene);
		// Forward is the rotation applied to (0, 0, 1); x above 0.7 means the view points within
		// about 45 degrees of +x.
		Assert.True(Camera.main.transform.forward.x > 0.7f);
		Play.Do("click OnPlayClick");
		Assert.Equal("Main", Play.Scene);
	}

	[Fact]
	public void ExitPrompt_EscapeOpensItEscapeAgainQuitsCloseClosesIt()
	{
		Play.Start();
		Play.ToMenu();
		Play.Do("key escape");
		Assert.Equal("Press back again to leave the game", Play.Text("Message"));
		Play.Do("click ClosePopUp");
		// Text gives null once the label is inactive or gone, because Find sees only components on
		// active objects.
		Assert.Null(Play.Text("Message"));
		Assert.False(Application.quit);

		// Only a second escape while the prompt is shown quits.
		Play.Do("key escape", "key escape");
		Assert.True(Application.quit);
	}

	[Fact]
	public void Toggles_MusicAndSoundInTheMenuAndThePauseMenu()
	{
		Play.Start();
		Play.ToMenu();
		var menuTheme = Source("mainmenutheme");
		Assert.True(menuTheme.isPlaying);
		Play.Do("click MusicOn");
		Assert.False(Stored.musicOn);
		Assert.False(menuTheme.isPlaying);
		// An alpha of 0.4 marks a toggle that is off, and 1 marks one that is on.
		Assert.Equal(0.4f, Play.Find<Image>("MusicOn").color.a);
		Play.Do("click MusicOn");
		Assert.True(menuTheme.isPlaying);
		Assert.Equal(1f, Play.Find<Image>("MusicOn").color.a);
		Play.Do("click SoundEffectsOn");
		Assert.False(Stored.soundEffectsOn);
		Assert.Equal(0.4f, Play.Find<Image>("SoundEffectsOn").color.a);

		Play.Do("click OnPlayClick", "click PressPause");
		// The pause menu's sound toggle shows the off state that was set in the menu.
		Assert.Equal(0.4f, Play.Find<Image>("SoundEffectsOn").color.a);
		Assert.True(LevelThemePlaying);
		Play.Do("click MusicOn");
		Assert.False(LevelThemePlaying);
		Assert.False(Stored.musicOn);
		Play.Do("click MusicOn", "click SoundEffectsOn");
		Assert.True(LevelThemePlaying);
		Assert.True(Stored.soundEffectsOn);
		Assert.Equal(1f, Play.Find<Image>("SoundEffectsOn").color.a);
	}

	[Fact]
	public void Social_AchievementsAndBestScoresShownWhenSignedInAndLinksOpened()
	{
		Play.Start();
		Play.ToRound();
		Play.SweepColumns();
		// The round has ended by 60 s (see the GameOver test), and GoToMenu then leads to the
		// menu.
		Play.Do("wait 60", "click GoToMenu");
		var best = Play.Save.highScore;
		Assert.True(best > 0);

		Assert.Contains("ACHIEVEMENT_ID_GAMES_TOTAL_ONE", Play.Do("click AchievementButton"));
		Assert.Contains("YOUR_LEADERBOARD_ID " + best, Play.Do("click LeaderboardsButton"));
		// A sign-in failure would show a message; none is shown.
		Assert.Null(Play.Text("Message"));
		Assert.Contains("Opening https://www.facebook.com/", Play.Do("click GoToFaceBookPage"));
		Assert.Contains("Opening https://www.linkedin.com/", Play.Do("click GoToLinkedIn"));
	}

	[Fact]
	public void RoundStart_CountdownSpawnersLogicResetAndALevelTheme()
	{
		Play.Start();
		Play.ToMenu();
		// These are set before play so that the round start has to reset them.
		Play.Save.currentScore = 50;
		Play.Save.OverTimeOn = true;
		Play.Do("click OnPlayClick");
		Assert.Equal("Ready ?", Play.Text("GameStart"));
		Assert.Equal(0, Play.Save.currentScore);
		Assert.False(Play.Save.OverTimeOn);
		Assert.True(LevelThemePlaying);
		Assert.False(Source("mainmenutheme").isPlaying);

		// At 1.1 s the countdown reads Go and the spawners exist, but LogicManager appears only
		// after about 2 s, hence ToRound's 2.1 s wait.
		Play.Do("wait 1.1");
		Assert.Equal("Go !", Play.Text("GameStart"));
		Assert.NotNull(Play.Find<FruitSpawner>("FruitSpawner_2"));
		Assert.Null(Play.Find<LogicManager>("LogicManager"));
		Play.Do("wait 1");
		Assert.NotNull(Play.Find<LogicManager>("LogicManager"));
		Assert.Null(Play.Text("GameStart"));
	}

	/// <summary>
	/// Steps about one 60 Hz frame at a time (2 s gives 120 steps) and collects each Fruit that
	/// appears, leaving out those present at the start and those already counted, so an orb that
	/// comes and goes inside the window counts once.
	/// </summary>
	static List<Fruit> Spawned(float seconds)
	{
		var seen = new List<Fruit>(UnityEngine.Object.FindObjectsOfType<Fruit>());
		var spawned = new List<Fruit>();
		for (int frame = 0; frame < seconds * 60; frame++)
		{
			Play.Do("wait 0.0167");
			spawned.AddRange(UnityEngine.Object.FindObjectsOfType<Fruit>().Except(seen).Except(spawned));
		}
		return spawned;
	}

	[Fact]
	public void Orbs_RiseFromASpawnPointGoAfterFiveSecondsFasterInFrenzy()
	{
		Play.Start();
		Play.ToRound();
		// Last is the newest orb, taken soon after it spawned, so it is still near its spawn
		// point.
		var orb = Spawned(2).Last();
		var spawnPoints = UnityEngine.Object.FindObjectsOfType<FruitSpawner>().SelectMany(s => s.spawnPoints);
		// The x must equal exactly, so the orb keeps its spawn point's x.
		Assert.Contains(spawnPoints, p => p.position.x == orb.transform.position.x);
		Assert.InRange(orb.transform.position.y, -6f, -5f);
		var y = orb.transform.position.y;
		Play.Do("wait 1");
		Assert.True(orb.transform.position.y > y + 5);
		Play.Do("wait 4.1");
		Assert.DoesNotContain(orb, UnityEngine.Object.FindObjectsOfType<Fruit>());

		// With the seed fixed, 40 s of spawning brings at least one white orb.
		Assert.Contains(Spawned(40), o => o.name == "WhiteOrb(Clone)");
		Play.Save.frenzyOn = true;
		Play.Do("wait 2");
		// The 2 s wait lets the frenzy rate take over before counting; 15 to 17 orbs in 2 s is
		// about eight a second.
		Assert.InRange(Spawned(2).Count, 15, 17);
	}

	[Fact]
	public void Slicing_AFastSwipeSlicesAndASlowTouchDoesNot()
	{
		Play.Start();
		Play.ToRound();
		// The last number is the stroke's frame count, as SliceThree's 40 px per frame shows, so
		// these move 1 px over 180 frames: too slow to slice.
		Play.Do("wait 1", "swipe 640 300 641 300 180", "swipe 1000 300 1001 300 180");
		Assert.Equal(0, Play.Save.orbsSliced);
		Assert.Equal(0, Play.Save.currentScore);

		var orb = UnityEngine.Object.FindObjectsOfType<Fruit>().First(o => Play.Screen(o).y > 0);
		var color = orb.GetComponentsInChildren<RandomColor>()[0].random;
		// A full-height stroke through the orb's column in 16 frames moves 45 px a frame.
		Play.Do($"swipe {Play.Screen(orb).x} 0 {Play.Screen(orb).x} 720 16");
		Assert.DoesNotContain(orb, UnityEngine.Object.FindObjectsOfType<Fruit>());
		Assert.True(Play.Save.orbsSliced > 0);
		Assert.True(Play.Save.currentScore > 0);
		// After this first slice, whiteColor matches orbsSliced one for one.
		Assert.Equal(Play.Save.orbsSliced, Play.Save.whiteColor);
		// The sliced halves keep the colour that was picked for the whole orb.
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<RandomColor>(), r => r.name == "SlicedOrb(Clone)" && r.random == color);
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<RandomColor>(), r => r.name == "SliceEffect(Clone)");
		Assert.Contains(AudioManager.instance.sounds, s => s.name.StartsWith("slice") && s.source.isPlaying);
	}

	[Fact]
	public void CombosAndCrits_ThreeQuickHitsMakeACombo()
	{
		Play.Start();
		Play.ToRound();
		Play.SliceThree();
		Assert.StartsWith("Combo! X", Play.Text("ComboText"));
		Assert.True(Play.Save.maxCombo >= 3);
		// The combo label is gone 2.1 s later.
		Play.Do("wait 2.1");
		Assert.Null(Play.Text("ComboText"));

		// Sweeps go on until a critical hit happens, so the test relies on one coming.
		while (Play.Text("CriticalText") == null)
			Play.SweepColumns();
		Assert.Equal("Critical! +10", Play.Text("CriticalText"));
	}

	[Fact]
	public void PowerUps_TheWhiteOrbStartsOneForItsDurationAndTheBonusStartsAll()
	{
		Play.Start();
		Play.ToRound();
		while (Play.Save.powerUpsActivated == 0)
			Play.SweepColumns();
		// The label is a line break followed by exactly one power-up name.
		Assert.Matches("^\n(Frenzy!!|Double Score!!|Slow Motion!)$", Play.Text("PowerUpText"));
		Play.Do("wait 6");
		// Once the power-up is over, the label stays active with empty text, so it reads "" and
		// not null.
		Assert.Equal("", Play.Text("PowerUpText"));

		UnityEngine.Object.FindObjectOfType<PowerUps>().ActivateBonusPowerUps();
		foreach (var label in new[] { "Frenzy!!", "Double Score!!", "Slow Motion!" })
			Assert.Contains(label, Play.Text("PowerUpText"));
		Assert.True(Play.Save.frenzyOn && Play.Save.scoreMultiPlierOn && Play.Save.slowMotionOn);
		// Slow motion sets the time scale to 0.6.
		Assert.Equal(0.6f, Time.timeScale);
	}

	[Fact]
	public void ScoreLabels_LiveScoreInMainAndBestInTheMenu()
	{
		Play.Start();
		Play.ToRound();
		Play.SweepColumns();
		var score = Play.Save.currentScore;
		Assert.Equal(score.ToString(), Play.Text("Score"));
		Play.Do("wait 60", "click GoToMenu");
		Assert.Equal("Best: " + score, Play.Text("HighScore"));
	}

	[Fact]
	public void Pause_StopsTimeDucksTheThemeResumesRestartsAndLeaves()
	{
		Play.Start();
		Play.ToRound();
		Play.Do("click PressPause");
		var left = Play.Text("TimeText");
		Assert.Equal(0f, Time.timeScale);
		// Pausing lowers the level theme's volume to 0.2 and does not stop it.
		Assert.Equal(0.2f, PlayingLevelTheme.volume);
		Play.Do("wait 3");
		// With timeScale at 0, three seconds of waiting leave the timer text unchanged.
		Assert.Equal(left, Play.Text("TimeText"));
		Play.Do("click ResumeGame");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, PlayingLevelTheme.volume);

		// QuitGame from the pause menu restarts the round at the countdown and resets the time
		// scale.
		Play.Do("wait 1", "click PressPause", "click QuitGame");
		Assert.Equal("Ready ?", Play.Text("GameStart"));
		Assert.Equal(1f, Time.timeScale);
		Play.Do("click PressPause", "click GoToMenu");
		Assert.Equal("Menu", Play.Scene);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void GameOver_TheTimerEndsTheRoundAndThePanelShowsItAll()
	{
		Play.Start();
		Play.ToRound();
		Play.SweepColumns();
		var score = Play.Save.currentScore;
		Play.Do("wait 58");
		// The panel is absent 58 s after the sweep and present half a second later, which places
		// the end of the round between the two.
		Assert.Null(Play.Find<GameOver>("GameOver"));
		Play.Do("wait 0.5");

		Assert.Equal("Score: " + score, Play.Text("ScoreText"));
		// The first game beats the stored best of 0, so the label reads New Best.
		Assert.Equal("New Best: " + score, Play.Text("HighScoreText"));
		Assert.Equal(score, Play.Save.highScore);
		Assert.NotNull(Play.Find<ParticleControll>("Confetti(Clone)"));
		Assert.StartsWith("Tip", Play.Text("TipText"));
		Assert.StartsWith("Ad bonus", Play.Text("AdBonusText"));
		Assert.Equal("+ " + Play.Save.currentRedColor, Play.Text("RedColorText"));
		Assert.Equal(1, Play.Save.gamesPlayed);
		Assert.Null(Play.Find<LogicManager>("LogicManager"));
		Assert.Null(Play.Find<FruitSpawner>("FruitSpawner_1"));
		Assert.Null(Play.Find<Button>("PressPause"));

		Play.Do("click Replay");
		Assert.Equal("Ready ?", Play.Text("GameStart"));
		// 63 s covers the countdown and a whole round with no slicing; that score of 0 does not
		// beat the best, so the label loses "New".
		Play.Do("wait 63");
		Assert.Equal("Best: " + score, Play.Text("HighScoreText"));
		Assert.Equal(2, Play.Save.gamesPlayed);
		Play.Do("click GoToShop");
		Assert.Equal("Shop", Play.Scene);
	}

	[Fact]
	public void AdBonus_ThirtySecondsMoreThenTheBonusIsUsed()
	{
		Play.Start();
		Play.ToRound();
		Play.Do("wait 61");
		// Rounds are replayed until the panel offers the +30 seconds bonus; each replay adds to
		// gamesPlayed, so the count is taken afterwards.
		while (!Play.Text("AdBonusText").Contains("+30 seconds"))
			Play.Do("click Replay", "wait 63");
		var games = Play.Save.gamesPlayed;

		Play.Do("click WatchAd");
		Assert.Equal(1, Play.Save.adsWatched);
		Assert.Null(Play.Find<GameOver>("GameOver"));
		// The round resumes with 30 seconds on the timer and ends between 29.5 s and 30.1 s.
		Assert.Equal("30", Play.Text("TimeText"));
		Play.Do("wait 29.5");
		Assert.Null(Play.Find<GameOver>("GameOver"));
		Play.Do("wait 0.6");
		Assert.Contains("Bonus used for this round", Play.Text("AdBonusText"));
		Assert.Null(Play.Find<Button>("WatchAd"));
		// The extra time does not count as another game played.
		Assert.Equal(games, Play.Save.gamesPlayed);
	}

	[Fact]
	public void Shop_ChooseBuyWithAdColourAndMakeActiveForTheNextRound()
	{
		Play.Start();
		Play.ToMenu();
		Play.Do("click OnShopClick");
		Assert.Equal("0", Play.Text("TextBlueColor"));
		Assert.Equal("Active", Play.Text("BuySelectText"));
		Play.Do("click EchoBlade");
		Assert.StartsWith("Echo blade", Play.Text("BladeInfoText"));
		Assert.Contains("Cost:", Play.Text("BladeInfoText"));
		Assert.Equal("Buy", Play.Text("BuySelectText"));
		// Only the chosen blade's model is active in the shop.
		Assert.Equal(new[] { "EchoBlade" }, UnityEngine.Object.FindObjectOfType<ShopInteraction>().blades.Where(b => b.activeSelf).Select(b => b.name));

		// A SwitchBladeState that cannot be paid for opens a popup instead of buying.
		Play.Do("click SwitchBladeState");
		Assert.NotNull(Play.Find<Button>("ClosePopUp"));
		Play.Do("click ClosePopUp");
		Assert.Null(Play.Find<Button>("ClosePopUp"));
		Play.Do("click SwitchBladeState", "click WatchAd");
		Assert.Equal("35", Play.Text("TextBlueColor"));
		Assert.Null(Play.Find<Button>("ClosePopUp"));
		// The fourth SwitchBladeState, after three ads, buys the blade and makes it active.
		Play.Do("click SwitchBladeState", "click WatchAd", "click SwitchBladeState", "click WatchAd", "click SwitchBladeState");

		Assert.Equal("Active", Play.Text("BuySelectText"));
		Assert.Equal(new[] { "95", "25", "95" }, new[] { "TextRedColor", "TextBlueColor", "TextYellowColor" }.Select(Play.Text));
		Assert.Equal(2, Stored.bladesUnlocked);
		// Two blades are now owned, and the active index 1 is EchoBlade.
		Assert.Equal(2, Stored.isBladeOwned);
		Assert.Equal(1, Stored.activeBlade);

		Play.Do("click BasicWhiteBlade", "click SwitchBladeState", "click EchoBlade");
		// EchoBlade is owned but no longer active, so the button offers Select.
		Assert.Equal("Select", Play.Text("BuySelectText"));
		Play.Do("click SwitchBladeState", "key escape", "click OnPlayClick");
		// The blade that is active in the shop carries into the next round.
		Assert.Equal("EchoBlade", Play.Save.activeBladeName);
	}

	[Fact]
	public void Effects_FollowersParticlesColoursAndTheShopBobbing()
	{
		Play.Start();
		Play.ToMenu();
		Play.Do("move 1280 720", "wait 1");
		// The screen's top-right corner maps to world (8.89, 5): a half-height of 5 at 16:9 gives
		// 5 × 1280 / 720 ≈ 8.89.
		Assert.Equal(8.89f, Play.Find<FollowMouse>("FollowMouse").transform.position.x, 1);
		Assert.Equal(5f, Play.Find<FollowMouse>("FollowMouse").transform.position.y, 1);

		Play.Do("click OnShopClick");
		var container = Play.Find<ShopInteraction>("BladesContainer").transform;
		var follower = Play.Find<FollowObject>("FollowObject").transform;
		var heights = new List<float>();
		var followerHeights = new List<float>();
		for (int i = 0; i < 40; i++)
		{
			Play.Do("wait 0.1");
			heights.Add(container.position.y);
			followerHeights.Add(follower.position.y);
		}
		// Over 4 s the container bobs between about -1.4 and 1.4.
		Assert.InRange(heights.Min(), -1.5f, -1.3f);
		Assert.InRange(heights.Max(), 1.3f, 1.5f);
		Assert.InRange(followerHeights.Max(), 1f, 1.5f);
		// The follower stays 5 units deep in z.
		Assert.Equal(5f, follower.position.z, 1);

		// Playing for 63 s with no slicing ends the round, so the confetti appears.
		Play.Do("click OnBackClick", "click OnPlayClick", "wait 63");
		var glows = UnityEngine.Object.FindObjectsOfType<RandomColor>().Where(r => r.name == "Glow").Select(r => r.random).ToList();
		Assert.DoesNotContain(Color.clear, glows);
		// The glows never stay clear and get more than one colour among them.
		Assert.True(glows.Distinct().Count() > 1);
		var sparks = Play.Find<ParticleControll>("Confetti(Clone)").GetComponentsInChildren<ParticleSystem>()[0];
		var time = sparks.time;
		Play.Do("wait 1");
		// The confetti's particle time moves on by 1 over a 1 s wait, so it runs at normal speed.
		Assert.Equal(time + 1, sparks.time, 1);
	}
}
