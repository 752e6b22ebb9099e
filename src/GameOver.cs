/*
 * Shows the end-of-round panel from the shared SaveState and runs the one rewarded-ad bonus a
 * round allows. OnEnable fills the score texts, reports a new best and stops the gameplay objects
 * with DeactivateAll. On a round's first game over it also counts the game and grants the blade's
 * color bonus. SetTipsAndAdBonusText rolls adBonus and shows its text, WatchAd sets OverTimeOn and
 * plays the ad, and HandleAdResult applies the rolled bonus and calls ActivateAll to resume play.
 * OverTimeOn tells a second game over in the same round apart from the first, so rewards and
 * counters are not applied twice.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;

public class GameOver : MonoBehaviour
{

	
	public Text score;
	public Text highScore;
	public Text[] colorCurrency;

	private SaveState saveState;

	public Text tipsAndTricksText;
	public Text AdBonusText;
	/// <summary>
	/// Rolled bonus from 0 to 2, set in SetTipsAndAdBonusText and read in HandleAdResult, so both
	/// switches must give each number the same meaning.
	/// </summary>
	private int adBonus;

	public Image watchAdButton;


	public GameObject logicManager;
	public GameObject fruitSpawner_1;
	public GameObject fruitSpawner_2;
	public GameObject pauseCanvas;


	public GameObject confeti;
	public GameObject powerUp;

	public GameObject goToShopButton;

	void OnEnable()
	{
		saveState = SaveManager.Instance.saveState;
		score.text = "Score: " + saveState.currentScore.ToString();
		highScore.text = "Best: " + saveState.highScore.ToString();

		// adBonus starts at 0, so this runs on the first enable. Later it runs again only if the
		// earlier roll was 0; otherwise the earlier tip and bonus text stay.
		if (adBonus == 0)
		{
			SetTipsAndAdBonusText();
		}


		//---if new high score----
		if (saveState.currentScore >= saveState.highScore)
		{
			Social.ReportScore(saveState.currentScore, "YOUR_LEADERBOARD_ID", success => { });

			Instantiate(confeti);

			score.color = Color.green;
			highScore.color = Color.green;
			highScore.text = "New Best: " + saveState.highScore.ToString();
		}

		// Gameplay objects stay off while the panel is up; HandleAdResult turns them back on after
		// a finished ad.
		DeactivateAll();
		// With OverTimeOn set, this is the game over after bonus time, so gamesPlayed and the
		// blade color reward are skipped and the ad button stays hidden.
		if (saveState.OverTimeOn)
		{
			watchAdButton.gameObject.SetActive(false);
			AdBonusText.text = "Ad bonus \n \n \n Bonus used for this round. Replay or visit the shop";
		}
		else
		{
			saveState.gamesPlayed += 1;
			RewardExtraColorForBlade();
			Debug.Log("gamesPlayed" + saveState.gamesPlayed);
		}

		SetColorCurrencyValuesText();


	}

	/// <summary>
	/// Matches each Text by its GameObject name and shows this round's current* counts, not the
	/// saved totals. A Text with any other name shows 0.
	/// </summary>
	public void SetColorCurrencyValuesText()
	{
		foreach (var text in colorCurrency)
		{
			switch (text.name)
			{
				case "RedColorText":
					text.text = "+ " + saveState.currentRedColor.ToString();
					break;
				case "BlueColorText":
					text.text = "+ " + saveState.currentBlueColor.ToString();
					break;
				case "YellowColorText":
					text.text = "+ " + saveState.currentYellowColor.ToString();
					break;
				default:
					text.text = "0";
					break;
			}


		}

	}



	public void GoToMenu()
	{
		// Time.timeScale is global and outlives the scene, so a pause (0) or slow motion (0.6) is
		// undone before leaving. Progress is saved before the scene loads.
		Time.timeScale = 1f;
		SaveManager.Instance.Save();
		SceneManager.LoadScene("Menu");

	}

	public void GoToShop()
	{
		Time.timeScale = 1f;
		SaveManager.Instance.Save();
		SceneManager.LoadScene("Shop");
	}

	/// <summary>
	/// Reloads the active scene by its build index, so the same scene starts over; time scale and
	/// saving are handled as in GoToMenu.
	/// </summary>
	public void Replay()
	{
		Time.timeScale = 1f;
		SaveManager.Instance.Save();
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	/// <summary>
	/// The bonus is marked used and saved before the ad result is known. A cancelled or unavailable
	/// ad still uses up this round's bonus. The panel hides only while an ad is shown.
	/// </summary>
	public void WatchAd()
	{
		// Counted before the readiness check, so a press with no ad ready is counted too.
		saveState.adsWatched += 1;
		saveState.OverTimeOn = true;

		if (Advertisement.IsReady("rewardedVideo"))
		{
			// Hiding this panel keeps it from covering the ad; HandleAdResult re-enables it only
			// when the ad did not finish.
			gameObject.SetActive(false);
			Advertisement.Show("rewardedVideo", new ShowOptions() { resultCallback = HandleAdResult });
		}
		else
		{
			watchAdButton.gameObject.SetActive(false);
			AdBonusText.text = "Ad bonus \n \n \n No ads currently available";
		}
		SaveManager.Instance.Save();

	}

	/// <summary>
	/// Applies the bonus rolled in SetTipsAndAdBonusText, so the case numbers must match the texts
	/// there. Case 1 doubles the round's current* counts and adds them to the totals as well: 40
	/// red becomes 80, and the red balance rises by another 40.
	/// </summary>
	void HandleAdResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{

			switch (adBonus)
			{
				case 0:
					// Cases 0 and 2 store extra seconds in saveState.bonusTime and leave the panel
					// hidden while play continues.
					saveState.bonusTime = 30;
					break;
				case 1:
					saveState.blueColor += saveState.currentBlueColor;
					saveState.redColor += saveState.currentRedColor;
					saveState.yellowColor += saveState.currentYellowColor;
					saveState.currentBlueColor *= 2;
					saveState.currentRedColor *= 2;
					saveState.currentYellowColor *= 2;
					break;

				case 2:
					saveState.bonusTime = 20;
					Instantiate(powerUp, transform.position, transform.rotation);
					break;

				default:
					break;
			}


			ActivateAll();


		}
		else
		{
			// Re-enabling fires OnEnable again, which now sees OverTimeOn and writes its own bonus
			// text; the line below then replaces it.
			gameObject.SetActive(true);
			AdBonusText.text = "Ad bonus \n \n \n Something went wrong, must've canceled the ad?";
		}
	}

	void SetTipsAndAdBonusText()
	{
		// Random.Range with int bounds excludes the maximum, so tipsNum runs from 0 to 10 and
		// adBonus from 0 to 2, and each value has its own case.
		int tipsNum = UnityEngine.Random.Range(0, 11);
		if (!saveState.OverTimeOn)
		{
			adBonus = UnityEngine.Random.Range(0, 3);

			if (Advertisement.IsReady("rewardedVideo"))
			{
				switch (adBonus)
				{
					case 0:
						AdBonusText.text = "Ad bonus \n \n \n +30 seconds";
						break;
					case 1:
						AdBonusText.text = "Ad bonus \n \n \n + Color x2";
						break;
					case 2:
						AdBonusText.text = "Ad bonus \n \n \n +20 seconds and activate a random power up immediately";
						break;
					default:
						AdBonusText.text = "Ad bonus \n \n \n No ads currently available";
						break;
				}
			
			}
			else
			{
				AdBonusText.text = "Ad bonus \n \n \n No ads currently available";
				// With no ad to watch, the shop button is offered and the watch button is hidden
				// in its place.
				goToShopButton.SetActive(true);
				watchAdButton.gameObject.SetActive(false);

			}
	

		}
		else
		{
			AdBonusText.text = "Ad bonus \n \n \n Bonus used up for this round. Replay or visit the shop";
			goToShopButton.SetActive(true);
		}

		switch (tipsNum)
		{
			case 0:
				tipsAndTricksText.text = "Tip \n \n Slicing leftover orbs actually ads score to extra time!";
				break;
			case 1:
				tipsAndTricksText.text = "Tip \n \n If a power up is active, chances are the power up orb could be empty!";
				break;
			case 2:
				tipsAndTricksText.text = "Tip \n \n Critical chance is increased in slow motion!";
				break;
			case 3:
				tipsAndTricksText.text = "Tip \n \n You can restart the game to change the theme randomly!";
				break;
			case 4:
				tipsAndTricksText.text = "Tip \n \n Boss fights are coming soon to the game!";
				break;
			case 5:
				tipsAndTricksText.text = "Tip \n \n New blades will be added regularly!";
				break;
			case 6:
				tipsAndTricksText.text = "Tip \n \n Zero annoying ads! Watch only if you want the bonus";
				break;
			case 7:
				tipsAndTricksText.text = "Tip \n \n Buy new blades in the shop to increase score potential!";
				break;
			case 8:
				tipsAndTricksText.text = "Tip \n \n Slice more orbs in quick succession for bigger combos, increasing your score!";
				break;
			case 9:
				tipsAndTricksText.text = "Tip \n \n Combo x3 increases your score by 3, x4 by 7, x5 by 12 and so on..";
				break;
			case 10:
				tipsAndTricksText.text = "Tip \n \n I am open to suggestions, let me know what you would like to see by contacting me on facebook";
				break;


			default:
				break;

		}




	}

	/// <summary>
	/// Turns on the same four objects that DeactivateAll turns off, so the two methods must list
	/// the same set.
	/// </summary>
	void ActivateAll()
	{
		logicManager.SetActive(true);
		fruitSpawner_1.SetActive(true);
		fruitSpawner_2.SetActive(true);
		pauseCanvas.SetActive(true);
	}

	void DeactivateAll()
	{
		logicManager.SetActive(false);
		fruitSpawner_1.SetActive(false);
		fruitSpawner_2.SetActive(false);
		pauseCanvas.SetActive(false);
	}

	/// <summary>
	/// Adds each bonus both to the round's current* count, which the panel shows, and to the saved
	/// total; blades not listed get nothing. Example: a FieryBlade round with 40 red shows 65, and
	/// redColor rises by 25.
	/// </summary>
	void RewardExtraColorForBlade()
	{

		switch (saveState.activeBladeName)
		{
			case "AdaptiveBlade":
				AdaptiveBladeRandomColor();
				break;
			case "FieryBlade":
				 saveState.currentRedColor += 25;
				 saveState.redColor += 25;
				break;
			case "WaterBlade":
				 saveState.currentBlueColor += 25;
				 saveState.blueColor += 25;
				break;
			case "LeafBlade":
				 saveState.currentYellowColor += 25;
				 saveState.yellowColor += 25;
				break;
			case "SnakeBlade":
			saveState.currentYellowColor += 5;
			saveState.yellowColor += 5;
			saveState.currentBlueColor += 5;
			saveState.blueColor += 5;
			saveState.currentRedColor += 5;
			saveState.redColor += 5;
			break ;
		}
	}

	/// <summary>
	/// Picks one of the three colors with equal odds and adds 50 to it, twice what a single-color
	/// blade gets.
	/// </summary>
	void AdaptiveBladeRandomColor()
	{
		switch (UnityEngine.Random.Range(0, 3))
		{
			case 0:
				 saveState.currentRedColor += 50;
				 saveState.redColor += 50;
				break;
			case 1:
				 saveState.currentBlueColor += 50;
				 saveState.blueColor += 50;
				break;
			case 2:
				 saveState.currentYellowColor += 50;
				 saveState.yellowColor += 50;
				break;
		}
	}

}
