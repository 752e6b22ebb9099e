/*
 * Counts down the start of a round. Start clears the per-round SaveState fields and starts
 * GetReady, which lowers timeLeft by one each second. Update turns on the fruit spawners at 1 and
 * the logic manager at 0, then disables this object. With the default 2.0, "Go !" appears after
 * one second and play begins after two.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameStart : MonoBehaviour
{
	public Text readySteady;

	private SaveState saveState;
	public GameObject logicManager;
	public GameObject fruitSpawner_1;
	public GameObject fruitSpawner_2;

	public AudioManager audioManager;

	public float timeLeft = 2.0f;

	private void Awake()
	{
		audioManager = FindObjectOfType<AudioManager>();
		audioManager.Stop("mainmenutheme");
		audioManager.StopCurrentTheme();
		audioManager.PlayRandomTheme();
	}

	void Start()
	{
		saveState = SaveManager.Instance.saveState;
		saveState.currentScore = 0;
		saveState.currentBlueColor = 0;
		saveState.currentRedColor = 0;
		saveState.currentYellowColor = 0;
		saveState.scoreMultiPlierOn = false;
		saveState.frenzyOn = false;
		saveState.slowMotionOn = false;
		saveState.OverTimeOn = false;
		saveState.bonusTime = 0;

		StartCoroutine("GetReady");
		readySteady = GetComponent<Text>();
		readySteady.text = "Ready ?";
	}

	private void Update()
	{
		if (timeLeft <= 1f)
		{

			fruitSpawner_1.SetActive(true);
			fruitSpawner_2.SetActive(true);
			readySteady.text = "Go !";
		}
		if (timeLeft <= 0)
		{
			logicManager.SetActive(true);
			readySteady.text = string.Empty;
	
			// Disabling the GameObject also stops the GetReady coroutine.
			gameObject.SetActive(false);
		}
	}


	private IEnumerator GetReady()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			timeLeft--;
		}
	}
}
