using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Round timer. GameStart turns it on after the countdown and GameOver turns it off; a watched ad
/// turns it on again, and the round then goes on for saveState.bonusTime seconds.
/// </summary>
public class LogicManager : MonoBehaviour
{
	public float gameDuration = 60f;
	public GameObject gameOver;
	public Text timeText;

	private SaveState saveState;
	private float timeLeft;

	void OnEnable()
	{
		saveState = SaveManager.Instance.saveState;
		if (saveState.OverTimeOn)
		{
			timeLeft = saveState.bonusTime;
		}
		else
		{
			timeLeft = GetGameDurationForBlade();
		}
	}

	void Update()
	{
		// Scaled time, so pause stops the clock and slow motion slows it.
		timeLeft -= Time.deltaTime;
		timeText.text = Mathf.CeilToInt(timeLeft).ToString();

		if (timeLeft <= 0)
		{
			saveState.highScore = Helper.ToHighScore(saveState.currentScore);
			gameOver.SetActive(true);
		}
	}

	public float GetGameDurationForBlade()
	{
		var duration = gameDuration;
		switch (saveState.activeBladeName)
		{
			case "AdaptiveBlade":
				duration += 15f;
				break;
			case "ElementalBlade":
				duration -= 10f;
				break;
		}
		return duration;
	}
}
