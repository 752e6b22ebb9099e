/*
 * Spawns orbs in an endless coroutine loop, waiting a random delay before each one, or 0.25 s in
 * frenzy. Three repeating invokes run beside it: one switches the active spawn point, one calls
 * DelayController, and one rolls powerUpNext so the following spawn can be a white orb. Every
 * spawned orb is destroyed after 5 s if still present.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class FruitSpawner : MonoBehaviour
{
    public bool powerUpNext = false;
    public GameObject whiteOrb;
    public GameObject[] orbs;
    public Transform[] spawnPoints;
    SaveState saveState;

    public int spawnIndex;
    public float spawnSwitchSpeed = 2;
    public float delaySwitchSpeed = 3;
    public float powerUpOrbChanceInTime = 3;

    public float minDelayBasic = 1.5f;
    public float maxDelayBasic = 1.7f;

    public float minDelayMulti = .1f;
    public float maxDelayMulti = .2f;

    public float minDelayQuick = .5f;
    public float maxDelayQuick = .7f;

    private void Start()
    {
        saveState = SaveManager.Instance.saveState;
        StartCoroutine(SpawnFruits());
        InvokeRepeating("ActivateDeactivateSpawnPoints", 0.0f, spawnSwitchSpeed);
        InvokeRepeating("DelayController", 0.0f, delaySwitchSpeed);
        InvokeRepeating("PowerUpController", 3f, powerUpOrbChanceInTime);
    }
    private void OnEnable()
    {
        // With OverTimeOn, each enable runs Start again, starting another spawn loop and another
        // set of repeating invokes.
        if(SaveManager.Instance.saveState.OverTimeOn)
        {
            Start();
        }
    }

    IEnumerator SpawnFruits()
    {
        while (true)
        {
            var delay = 0f;
            if (saveState.frenzyOn)
            {
                delay = 0.25f;
            }
            else
            {
                delay = DelayController();
            }
            yield return new WaitForSeconds(delay);

            // spawnIndex already names the next point, which is usually inactive; the fallback
            // then returns the first active point, the one turned on at the last switch. For
            // example, with point 1 on and the index now 2, the orb comes from point 1.
            Transform spawnPoint = spawnPoints[spawnIndex];

            if (!spawnPoint.gameObject.activeSelf)
            {
                spawnPoint = GetActiveSpawnPoint();
            }

            GameObject spawnedFruit;
            if (powerUpNext)
            {
                spawnedFruit = Instantiate(whiteOrb, spawnPoint.position, spawnPoint.rotation);
                // Cleared once used, but a later PowerUpController roll may also clear it before
                // any spawn.
                powerUpNext = false;
            }
            else
            {
                spawnedFruit = Instantiate(orbs[Random.Range(0, orbs.Length)], spawnPoint.position, spawnPoint.rotation);
            }
            Destroy(spawnedFruit, 5);
        }
    }

    float DelayController()
    {
        // Cases 0 and 3 both use the basic range, so half of delays are basic, a quarter are multi
        // and a quarter are quick.
        var randomDelay = Random.Range(0, 4);
        switch (randomDelay)
        {
            case 0:
                return Random.Range(minDelayBasic, maxDelayBasic);
            case 1:
                return Random.Range(minDelayMulti, maxDelayMulti);
            case 2:
                return Random.Range(minDelayQuick, maxDelayQuick);
            default:
                return Random.Range(minDelayBasic, maxDelayBasic);
        }
    }

    void ActivateDeactivateSpawnPoints()
    {
        var index = 0;
        foreach (var spawnPoint in spawnPoints)
        {
            if (index != spawnIndex)
            {
                spawnPoint.gameObject.SetActive(false);
            }
            else
            {
                spawnPoint.gameObject.SetActive(true);
            }
            index++;
        }
        // Chosen after switching, so it names the point the next call will turn on.
        spawnIndex = Random.Range(0, spawnPoints.Length);
    }

    Transform GetActiveSpawnPoint()
    {
        var index = 0;
        foreach (var spawnPoint in spawnPoints)
        {
            if (spawnPoint.gameObject.activeSelf)
            {
                return spawnPoint;
            }
            index++;
        }
        return null;
    }

    void PowerUpController()
    {
        // A one-in-three roll every powerUpOrbChanceInTime seconds, starting 3 s after Start.
        var powerUpChance = Random.Range(0, 3);
        if (powerUpChance == 0)
        {
            powerUpNext = true;
        }
        else
        {
            powerUpNext = false;
        }
    }
}
