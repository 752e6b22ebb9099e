using UnityEngine;
using UnityEngine.UI;

public class ScoreScript : MonoBehaviour
{

    private Text score;
    public static int scoreValue = 0;

    public SaveState saveState;

    // Use this for initialization
    void Start()
    {
        score = GetComponent<Text>();
        saveState = SaveManager.Instance.saveState;

    }

    // Update is called once per frame
    void Update()
    {
        // Re-read every frame, so the label follows any change to currentScore. scoreValue is
        // static and shared.
        scoreValue = saveState.currentScore;
        score.text = scoreValue.ToString();
    }



}
