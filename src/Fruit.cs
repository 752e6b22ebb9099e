/*
 * Runs one orb: Start launches it upward with a random impulse, and a trigger contact with a
 * Blade-tagged collider slices it. A slice plays an effect and a sound, may spawn a power-up and
 * scores through AddScore. It then spawns the sliced prefab tinted with the orb's colour, counts
 * the orb in saveState.orbsSliced and destroys it. The score per slice follows the blade name that
 * Blade stored in the save, doubled when the multiplier is on.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class Fruit : MonoBehaviour
{
    public GameObject fruitSlicedPrefab;
    public GameObject powerUp;

    public GameObject[] sliceEffects;
    public AudioManager audioManager;
    float startForce;
    public SaveState saveState;

    private Rigidbody2D rb;

    void Start()
    {
        saveState = SaveManager.Instance.saveState;
        audioManager = FindObjectOfType<AudioManager>();
        // Random.Range on floats includes both ends, so the launch impulse along the orb's local
        // up lies in 14.1 to 14.8.
        startForce = Random.Range(14.1f, 14.8f);
        rb = GetComponent<Rigidbody2D>();
        rb.AddForce(transform.up * startForce, ForceMode2D.Impulse);

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        try
        {
            if (col.tag == "Blade")
            {
                CreateSliceEffect();

                audioManager.PlaySlicesEffect();

                // Matched on the instance name Unity gives a clone of the WhiteOrb prefab.
                if (gameObject.name == "WhiteOrb(Clone)")
                {
                    Instantiate(powerUp, transform.position, transform.rotation);
                }
                AddScore();
                if (fruitSlicedPrefab != null)
                {


                    var instance = Instantiate(fruitSlicedPrefab, transform.position, transform.rotation);
                    var colors = GetComponentsInChildren<RandomColor>();
                    foreach(var color in colors)
                    {
                        // Only the first RandomColor child is used; the loop breaks after one
                        // message.
                        instance.SendMessage("GetOrbColor", color.random);
                        break;
                    }
                    Destroy(instance, 3f);


                }
                saveState.orbsSliced++;
                Destroy(gameObject);

            }
        }
        catch (System.Exception)
        {
            // Any exception ends the slice early, so later steps such as counting and destroying
            // the orb are skipped.
            Debug.Log("Fruit collision");
        }
    }

    
    void AddScore()
    {
        var scoreGain = GetScoreGainForBlade();
        //Random gain color crvena/zuta/plava
        int colorIndex = Random.Range(0, 3);

        // One slice in three adds a colour point, with red, blue and yellow equally likely.
        var bladeRandomColorGain = Random.Range(0, 3);
        if (bladeRandomColorGain == 0)
        {

            switch (colorIndex)
            {
                case 0:
                    saveState.redColor += 1;
                    saveState.currentRedColor++;
                    break;
                case 1:
                    saveState.blueColor += 1;
                    saveState.currentBlueColor++;
                    break;
                case 2:
                    saveState.yellowColor += 1;
                    saveState.currentYellowColor++;
                    break;
                default:
                    saveState.whiteColor += 1;
                    break;
            }
        }

        // For example, ElementalBlade gains 4, or 8 with the multiplier on.
        if (saveState.scoreMultiPlierOn)
        {
            saveState.currentScore += scoreGain * 2;
        }
        else
        {
            saveState.currentScore += scoreGain;
        }
        // whiteColor rises on every slice, whether or not a coloured point was added.
        saveState.whiteColor++;
    }
    void CreateSliceEffect()
    {
        try
        {
            // Requires at least one entry; with none, the index throws and the catch below only
            // logs it.
            int RandomSliceEffectIndex = Random.Range(0, sliceEffects.Length);

            var sliceEffect = Instantiate(sliceEffects[RandomSliceEffectIndex], transform.position, transform.rotation);

            if (gameObject.name == "Strawberry(Clone)")
            {
                var colors = GetComponentsInChildren<RandomColor>();
                foreach (var color in colors)
                {
                    sliceEffect.SendMessage("GetOrbColor", color.random);
                    break;
                }
            }
            Destroy(sliceEffect, 1f);
        }
        catch (System.Exception ex)
        {
            Debug.Log("Slice efekt pravi probleme! " + $"Exception: {ex}");
        }
    }

    public int GetScoreGainForBlade()
    {
        // Blades not listed keep a gain of 1.
        var scoreGain = 1;
        var bladeName = saveState.activeBladeName;
        switch (bladeName)
        {
            case "LeafBlade":
                scoreGain = 2;
                break;
            case "GlimmerBlade":
                scoreGain = 3;
                break;
            case "ElementalBlade":
                scoreGain = 4;
                break;
        }
        return scoreGain;
    }
}
