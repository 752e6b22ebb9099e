/*
 * Drives the player's blade from the mouse: the rigidbody follows the pointer every frame, and
 * while the button is held, its trigger collider is on only when the pointer moves faster than
 * minCuttingVelocity. A fast contact with an Orb rolls for a critical hit and advances a combo
 * that a 0.25 s timer resets. From the third hit on, each hit adds the combo count to the score
 * and shows combo text. The blade picked in Start writes its name into the save, and the crit odds
 * and gain switch on that name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Blade : MonoBehaviour
{
    public GameObject[] blades;

    /// <summary>
    /// Static, so the count is shared by every Blade; Start zeroes what a round left behind.
    /// </summary>
    public static int comboCount = 0;
    bool isComboOn = false;
    bool comboEnded = false;
    public AudioManager audioManager;

    bool isCutting = false;
    Vector2 previousPosition;
    Rigidbody2D rb;
    Camera cam;
    CircleCollider2D circleCollider;
    GameObject bladeEffect;
    SaveState saveState;
    public float minCuttingVelocity = .5f;
    
    public GameObject comboText;
    public GameObject criticalText;
    float textZPosition;
    private static float velocity;
    IEnumerator loseComboTime;
    IEnumerator removeComboText;
    IEnumerator removeCritText;

    void Start()
    {
        comboCount = 0;
        textZPosition = criticalText.gameObject.transform.position.z;
        saveState = SaveManager.Instance.saveState;

        audioManager = FindObjectOfType<AudioManager>();
        cam = Camera.main;
        rb = GetComponent<Rigidbody2D>();
        circleCollider = GetComponent<CircleCollider2D>();
        bladeEffect = InitActiveBlade();
    }

    /// <summary>
    /// Deactivates every blade before the saved index and returns the one at it, recording its name
    /// for the crit and score lookups. Blades after it are left as they are, and an out-of-range
    /// index deactivates all of them and returns null.
    /// </summary>
    GameObject InitActiveBlade()
    {
        var bladeIndex = saveState.activeBlade;
        var index = 0;
        foreach (var blade in blades)
        {
            if(bladeIndex == index)
            {
                saveState.activeBladeName = blade.name;
                return blade;
            }
            blade.SetActive(false);
            index++;
        }
        return null;
    }

    void Update()
    {
        // Moved every frame, pressed or not, so the collider is already at the pointer when
        // cutting starts.
        rb.position = cam.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            StartCutting();

        }
        else if (Input.GetMouseButtonUp(0))
        {

            StopCutting();
        }
        if (isCutting)
        {
            UpdateCut();
        }
    }

    void UpdateCut()
    {
        try
        {
            Vector2 newPosition = cam.ScreenToWorldPoint(Input.mousePosition);
            rb.position = newPosition;
            // Speed in world units per second over this frame.
            velocity = (newPosition - previousPosition).magnitude / Time.deltaTime;
            previousPosition = rb.position;
            // Moving 0.02 units in a 1/60 s frame gives 1.2, above the default 0.5, so the
            // collider turns on; slow drags leave it off and slice nothing.
            if (velocity > minCuttingVelocity)
            {

                // The trail is turned off only by StopCutting's delayed coroutine, not by slowing
                // down.
                bladeEffect.SetActive(true);
                if (!circleCollider.enabled)
                {
                    circleCollider.enabled = true;
                }
            }
            else
            {
                if (circleCollider.enabled)
                {

                    circleCollider.enabled = false;
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log($"Update cut exception: {ex}");
        }
    }


    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Orb")
        {
            // Checks the shared speed from the last UpdateCut, so a contact during a slow frame
            // counts for nothing.
            if(velocity > minCuttingVelocity)
            {
                CalculateCriticalHit();
                comboCount++;

                // Each hit restarts the 0.25 s timer that zeroes the count, so a combo goes on while
                // each hit comes within 0.25 s of the one before.
                loseComboTime = RestartTimer(loseComboTime, LoseComboTime());

                if (comboCount >= 3)
                {
                    audioManager.PlayComboSound();

                    comboText.SetActive(true);

                    // Placed only on the third hit, so the text stays where the combo began while
                    // its count rises.
                    if (comboCount == 3)
                    {
                        comboText.transform.position = new Vector3(gameObject.transform.position.x, 
                            gameObject.transform.position.y, textZPosition);
                    }
                    comboText.gameObject.GetComponent<UnityEngine.UI.Text>().text = "Combo! X" + comboCount.ToString();

                    // The bonus is the count itself and ignores the score multiplier: hits three
                    // and four of a combo add 3 and then 4.
                    saveState.currentScore += comboCount;

                    saveState.maxCombo = CheckForMaxCombo(comboCount);

                    comboEnded = true;
                    removeComboText = RestartTimer(removeComboText, RemoveComboText(2.0f));
                }
            }

            
        }
    }
    IEnumerator RemoveComboText(float timeToWait)
    {
        isComboOn = true;
        yield return new WaitForSeconds(timeToWait);
        isComboOn = false;
        comboEnded = false;
        comboText.SetActive(false);

    }

    void CalculateCriticalHit()
    {
        // Odds are one in crit: 1 in 16 normally, 1 in 8 in slow motion.
        var crit = 16;
        if(SaveManager.Instance.saveState.slowMotionOn)
        {
            crit = 8;
        }

        crit = GetCritChanceForBlade(crit);

        // The integer Range excludes its upper bound, so a crit of 1 always yields 0: SnakeBlade
        // and ElementalBlade crit on every fast hit in slow motion.
        int critChance = Random.Range(0, crit);
        var critGain = GetCritGainForBlade();
        if (critChance == 0)
        {
            criticalText.transform.position = new Vector3(gameObject.transform.position.x,
                            gameObject.transform.position.y, textZPosition);
            criticalText.GetComponent<UnityEngine.UI.Text>().text = "Critical! +" + critGain.ToString();
            criticalText.SetActive(true);
            // A crit adds the gain its text shows; the multiplier doubles it, as in Fruit.AddScore.
            if (saveState.scoreMultiPlierOn)
            {
                saveState.currentScore += critGain * 2;
            }
            else
            {
                saveState.currentScore += critGain;
            }
            // The running timer is stopped, so an earlier crit cannot hide this text early.
            removeCritText = RestartTimer(removeCritText, RemoveCritText(2.0f));
        }
    }

    IEnumerator RemoveCritText(float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        criticalText.SetActive(false);
    }

    /// <summary>
    /// Stops the running timer, if any, and starts the new one, which it returns.
    /// </summary>
    IEnumerator RestartTimer(IEnumerator running, IEnumerator timer)
    {
        if (running != null)
        {
            StopCoroutine(running);
        }
        StartCoroutine(timer);
        return timer;
    }

    IEnumerator LoseComboTime()
    {
        yield return new WaitForSeconds(0.25f);
        comboCount = 0;
    }

    void StartCutting()
    {
        isCutting = true;
        // Taking the press point as the last position keeps the first speed reading from measuring
        // a jump from where the previous cut ended.
        previousPosition = cam.ScreenToWorldPoint(Input.mousePosition);
        rb.position = previousPosition;
        if (circleCollider.enabled)
        {
            circleCollider.enabled = false;
        }
    }

    void StopCutting()
    {
        // This coroutine is not tracked, so one from an earlier release can hide the trail during
        // a new cut until the next fast frame shows it again.
        StartCoroutine(RemoveBladeEffect());
        isCutting = false;
        if (circleCollider.enabled)
        {
            circleCollider.enabled = false;
        }
    }

    IEnumerator RemoveBladeEffect()
    {
        
        yield return new WaitForSeconds(.25f);
        bladeEffect.SetActive(false);
    }

    public int GetCritChanceForBlade(int crit)
    {
        var bladeName = saveState.activeBladeName;
        switch (bladeName)
        {
            case "SnakeBlade":
                crit = saveState.slowMotionOn ? 1 : crit;
                break;
            case "ElementalBlade":
                crit = saveState.slowMotionOn ? 1 : crit;
                break;
        }
        return crit;
    }
    
    public int GetCritGainForBlade()
    {
        // Blades not listed gain 10; for example, ElementalBlade with the multiplier on adds 100
        // per crit.
        var crit = 10;
        var bladeName = saveState.activeBladeName;
        switch (bladeName)
        {
            case "EchoBlade":
                crit = 15;
                break;
            case "SnakeBlade":
                crit = 7;
                break;
            case "AdaptiveBlade":
                crit = 15;
                break;
            case "ElementalBlade":
                crit = 50;
                break;
            case "GlimmerBlade":
                crit = 20;
                break;
            
        }
        return crit;
    }

    /// <summary>
    /// Returns the larger of the combo and the saved best, so maxCombo never decreases.
    /// </summary>
    public int CheckForMaxCombo(int currentCombo)
    {
        var maxCombo = saveState.maxCombo;
        if(currentCombo > maxCombo)
        {
            return currentCombo;
        }
        return maxCombo;
    }
}
