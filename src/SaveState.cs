/*
 * Plain record of player progress, settings and counters that SaveManager stores and loads as a
 * whole; the field defaults are a new player's state.
 */
using UnityEngine;

public class SaveState
{

    public bool effectIsPrioritized = false;
    /// <summary>
    /// Index into the shop's blades and bladesCost arrays.
    /// </summary>
    public int activeBlade = 0;
    public int exp = 0;
    public int whiteColor = 0;
    public int redColor = 0;
    public int blueColor = 0;
    public int yellowColor = 0;

    public int currentScore = 0;
    public int highScore = 0;
    /// <summary>
    /// Bitmask of owned blades, with bit i standing for shop index i; 0 means no bit is set.
    /// </summary>
    public int isBladeOwned = 0;

    public bool musicOn = true;
    public bool soundEffectsOn = true;

    public bool scoreMultiPlierOn = false;
    public bool frenzyOn = false;
    public bool slowMotionOn = false;

    public int currentWhiteColor = 0;
    public int currentRedColor = 0;
    public int currentBlueColor = 0;
    public int currentYellowColor = 0;

    public bool OverTimeOn = false;


    public string gameVersion = "1.0.0";

    public int bonusTime = 0;
    public int gamesPlayed = 0;
    public int orbsSliced = 0;
    public int powerUpsActivated = 0;
    public int adsWatched = 0;
    public int maxCombo = 0;
    public string activeBladeName = "BasicWhiteBlade";


    public int bladesUnlocked = 1;
}
