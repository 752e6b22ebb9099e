/*
 * Runs timed power-ups over the component's lifetime. Start finds the power-up label, lengthens
 * durations for the active blade and activates one power-up. Each Activate coroutine sets its flag
 * here and in SaveState, adds its label once, waits its duration in scaled time, then clears both
 * flags and removes the label. ActivateSlowMo also sets Time.timeScale to 0.6 and back to 1, so a
 * 4 s slow motion lasts about 6.7 real seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text.RegularExpressions;

public class PowerUps : MonoBehaviour
{
	Text powerUpText;
	public SaveState saveState;

	public float frenzyDuration = 6f;
	public float doubleScoreDuration = 6f;
	public float slowMoDuration = 4f;

	public bool frenzyOn = false;
	public bool scoreMultiplierOn = false;
	public bool slowMotionOn = false;

	public AudioManager audioManager;

	void Start()
	{
		audioManager = FindObjectOfType<AudioManager>();
		saveState = SaveManager.Instance.saveState;
		try
		{
			// If the path isn't found, the exception is caught and powerUpText stays null.
			powerUpText = GameObject.Find("LogicManager/Canvas/PowerUpText").GetComponent<Text>();
		}
		catch
		{
			Debug.Log("Catch in powerUp!!");
		}


		SetPowerUpsDurationForBlade();

		ActivateRandomPowerUp();

	}

	public void ActivateRandomPowerUp()
	{

		// A blade's own power-up is chosen first while it isn't already on. These early returns
		// skip the powerUpsActivated count, which only the random pick increments.
		if (saveState.activeBladeName == "FieryBlade" && !saveState.frenzyOn)
		{
			StartCoroutine(ActivateFrenzy());
			return;
		}

		if (saveState.activeBladeName == "WaterBlade" && !saveState.slowMotionOn)
		{
			StartCoroutine(ActivateSlowMo());
			return;
		}
		if (saveState.activeBladeName == "LeafBlade" && !saveState.scoreMultiPlierOn)
		{
			StartCoroutine(ActivateDoubleScore());
			return;
		}

		// Int Range excludes 3, so each of the three power-ups has one chance in three.
		int random = UnityEngine.Random.Range(0, 3);

		switch (random)
		{
			case 0:

				StartCoroutine(ActivateFrenzy());


				break;

			case 1:
				StartCoroutine(ActivateDoubleScore());
				break;

			case 2:
				StartCoroutine(ActivateSlowMo());
				break;

		}
		saveState.powerUpsActivated++;
	}

	IEnumerator ActivateFrenzy()
	{
		saveState.frenzyOn = true;

		// The Contains check keeps the label from being added twice when two frenzies overlap;
		// Regex.Replace later removes every copy.
		if (!powerUpText.text.Contains("\nFrenzy!!"))
		{
			powerUpText.text += "\nFrenzy!!";
		}

		audioManager.PlayFrenzyEffect();

		frenzyOn = true;

		yield return new WaitForSeconds(frenzyDuration);
		audioManager.Play("powerUpOver");
		frenzyOn = false;
		saveState.frenzyOn = false;

		powerUpText.text = Regex.Replace(powerUpText.text, "\nFrenzy!!", String.Empty);
	}

	IEnumerator ActivateDoubleScore()
	{
		saveState.scoreMultiPlierOn = true;
		audioManager.PlayFrenzyEffect();

		if (!powerUpText.text.Contains("\nDouble Score!!"))
		{
			powerUpText.text += "\nDouble Score!!";
		}

		scoreMultiplierOn = true;
		yield return new WaitForSeconds(doubleScoreDuration);
		audioManager.Play("powerUpOver");
		scoreMultiplierOn = false;
		saveState.scoreMultiPlierOn = false;

		powerUpText.text = Regex.Replace(powerUpText.text, "\nDouble Score!!", String.Empty);

	}

	IEnumerator ActivateSlowMo()
	{
		saveState.slowMotionOn = true;
		Time.timeScale = 0.6f;
		slowMotionOn = true;
		audioManager.ReduceCurrentThemeSound();
		audioManager.Play("slowmotion");


		if (!powerUpText.text.Contains("\nSlow Motion!"))
		{
			powerUpText.text += "\nSlow Motion!";
		}

		yield return new WaitForSeconds(slowMoDuration);
		audioManager.Play("powerUpOver");
		saveState.slowMotionOn = false;

		slowMotionOn = false;

		powerUpText.text = Regex.Replace(powerUpText.text, "\nSlow Motion!", String.Empty);

		Time.timeScale = 1f;
		audioManager.ReturnThemeVolumeToNormal();
	}

	// Power up used from Ad Bonus
	public void ActivateBonusPowerUps()
	{
		// Calling Start again re-adds the blade's duration bonus and fires one more power-up
		// before all three start. Example: FieryBlade frenzy goes from 6 to 8 at the first Start,
		// then to 10 here.
		Start();
		StartCoroutine(ActivateSlowMo());
		StartCoroutine(ActivateFrenzy());
		StartCoroutine(ActivateDoubleScore());

	}

	public void SetPowerUpsDurationForBlade()
	{
		// Adds to the current values, so each call stacks. Example: GlimmerBlade turns 6/6/4
		// seconds into 10/10/6.
		switch (saveState.activeBladeName)
		{
			case "VersatileBlade":
				this.frenzyDuration += 2;
				this.doubleScoreDuration += 2f;
				this.slowMoDuration++;
				break;
			case "FieryBlade":
				frenzyDuration += 2;
				break;
			case "WaterBlade":
				slowMoDuration++;
				break;
			case "LeafBlade":
				doubleScoreDuration += 2f;
				break;
			case "GlimmerBlade":
				this.frenzyDuration += 4;
				this.doubleScoreDuration += 4f;
				this.slowMoDuration += 2f;
				break;
			case "ElementalBlade":
				this.frenzyDuration += 4;
				this.doubleScoreDuration += 4f;
				this.slowMoDuration += 2f;
				break;

		}
	}
}
