/*
 * Writes the stored best score into the attached Text once at Start; it is not refreshed after
 * that.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScoreScript : MonoBehaviour {

	public static int scoreValue = 0;
	private Text highScore;

	// Use this for initialization
	void Start () {
		highScore = GetComponent<Text>();

		highScore.text = "Best: " + SaveManager.Instance.saveState.highScore;
	}

	private void Update()
	{

	}

}
