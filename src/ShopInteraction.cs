/*
 * Runs the blade shop screen. A button picks a blade index, which sets the Buy, Select or Active
 * label, shows that blade's model and description, and adds its three-colour price when the blade
 * is not owned. Ownership bits and balances live in the SaveState held by SaveManager.Instance, so
 * Awake needs that manager already loaded. Buying deducts red, blue and yellow, sets the owned bit
 * and saves. A failed purchase opens the ad pop-up, and a finished rewarded video adds 35 of each
 * colour. The object also bobs up and down each frame, and Escape returns to the Menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Events;
using UnityEngine.Advertisements;

public class ShopInteraction : MonoBehaviour
{
    public Text bladeInfoText;
    /// <summary>
    /// Action button label; OnBladeSelect, BasicBladeSelect and SwitchBladeState all write it, and
    /// the last writer wins.
    /// </summary>
    public Text bladeBuySelectActiveText;
    /// <summary>
    /// Opened by BuyBlade when the player can't afford a blade; closed by ClosePopUp or by a
    /// finished ad.
    /// </summary>
    public GameObject watchAnAdPopUp;
    public Text popUp;

    /// <summary>
    /// Taken from SaveManager.Instance.saveState in Awake. Both names point to one object, so
    /// changes made here are what Save writes, unless SaveManager.Load runs again and replaces it.
    /// </summary>
    private SaveState saveState;
    public AudioManager audioManager;
    public GameObject testingForCanvasPosition;

    /// <summary>
    /// Rest position for the vertical bob in Update; set in Awake and again in Start.
    /// </summary>
    private Vector3 startPos;

    /// <summary>
    /// Blade models. Each select method turns on the one whose GameObject name matches its string
    /// and turns off the rest, so these names must match exactly.
    /// </summary>
    public GameObject[] blades;
    /// <summary>
    /// Parent of the blade buttons; InitShop assigns each child's blade index from its order,
    /// starting at 0.
    /// </summary>
    public Transform buttons;
    /// <summary>
    /// Currency labels, told apart by GameObject name in SetColorCurrencyValuesText.
    /// </summary>
    public Text[] colorCurrency;
    public Text[] buttonText;
    /// <summary>
    /// Blade index last chosen in the shop. SwitchBladeState and the cost lines in the select
    /// methods read it, so it must be set before they run.
    /// </summary>
    private int selectedButtonIndex = 0;
    

    /// <summary>
    /// Price for each blade index, with columns red, blue and yellow in the order BuyBlade
    /// subtracts them. For example, row 1 costs 10 red, 80 blue and 10 yellow. Rows cover indexes 0
    /// to 9, matching the switch cases.
    /// </summary>
    private int[][] bladesCost = new int[][]
    {
        new int[] {0,0,0 },
        new int[] {10,80,10 },
        new int[] { 350, 300, 350 },
        new int[] {850,950,100 },
        new int[] {8800,0,100 },
        new int[] {0,5500,0 },
        new int[] {1400,500,7600 },
        new int[] {10500,9000,10500 },
        new int[] {13200,14500,13200 },
        new int[] {26500,28500,26500 },

    };


    /// <summary>
    /// Bob amplitude and angular speed for Update. With 1.5 and 2.0, y swings 1.5 above and below
    /// startPos, one full cycle every 2π/2 ≈ 3.14 seconds.
    /// </summary>
    public float delta = 1.5f;
    public float speed = 2.0f;





    /// <summary>
    /// Called from Start after audioManager is found, because OnBladeSelect plays a sound through
    /// it.
    /// </summary>
    private void InitShop()
    {
        // The price lines use colour tags, which only render with rich text on.
        bladeInfoText.supportRichText = true;

        SetColorCurrencyValuesText();

        // Shows the saved active blade first. This also sets selectedButtonIndex, which the
        // ParticleForBlade call below uses.
        OnBladeSelect(SaveManager.Instance.saveState.activeBlade);

        
        int currentIndex = 0;
        foreach(Transform child in buttons)
        {
            // Copy the index on each loop pass. The lambda captures this local; capturing
            // currentIndex instead would leave every button seeing its final value.
            int bladeIndex = currentIndex;
            var theButton = child.GetComponent<Button>();

            theButton.onClick.AddListener(() =>
            {
                OnBladeSelect(bladeIndex);
            });

            currentIndex += 1;
        }

        // Moves the marker once, relative to where it stands, for the starting selection.
        ParticleForBlade(selectedButtonIndex);
    }

    /// <summary>
    /// Buys only when all three balances cover the cost. For example, balances of 20 red, 100 blue
    /// and 5 yellow against a cost of 10/80/10 fail on yellow and change nothing. On success it
    /// deducts, sets the owned bit, refreshes labels, counts and saves. It then redraws the blade
    /// info, which drops the price now that the bit is set.
    /// </summary>
    public bool BuyBlade(int index,int[] cost)
    {
        int[] balances = { saveState.redColor, saveState.blueColor, saveState.yellowColor };

        if(balances[0] >= cost[0] && balances[1] >= cost[1] && balances[2] >= cost[2])
        {
            saveState.redColor -= cost[0];
            saveState.blueColor -= cost[1];
            saveState.yellowColor -= cost[2];

            // Writes through SaveManager.Instance.saveState, the same object as saveState here.
            UnlockBlade(index);

            SetColorCurrencyValuesText();
            audioManager.Play("bladeBuy");
            // Counter only; ownership itself is read from the bitmask.
            saveState.bladesUnlocked += 1;
            SaveManager.Instance.Save();
            // Redrawn after unlocking, so the description loses its cost line.
            switch (index)
            {
                case 0:
                    BasicBladeSelect();
                    break;
                case 1:
                    EchoBladeSelect();
                    break;
                case 2:
                    VersatileBladeSelect();
                    break;
                case 3:
                    SnakeBladeSelect();
                    break;
                case 4:
                    FieryBladeSelect();
                    break;
                case 5:
                    WaterBladeSelect();
                    break;
                case 6:
                    LeafBladeSelect();
                    break;
                case 7:
                    AdaptiveBladeSelect();
                    break;
                case 8:
                    GlimmerBladeSelect();
                    break;
                case 9:
                    ElementalBladeSelect();
                    break;

            }                 
            return true;
        }
        // At least one colour is short: offer the rewarded ad instead; balances stay as they were.
        watchAnAdPopUp.SetActive(true);
        return false;

    }

    /// <summary>
    /// Sets bit index of the ownership mask. For example, owning blades 0 and 3 gives 1 | 8 = 9.
    /// Setting a bit that is already set changes nothing.
    /// </summary>
    public void UnlockBlade(int index)
    {
        SaveManager.Instance.saveState.isBladeOwned |= (1 << index);
    }

    /// <summary>
    /// Changes only the in-memory state; callers save afterwards.
    /// </summary>
    public void SetBlade(int currentIndex)
    {
        saveState.activeBlade = currentIndex;
    }

    /// <summary>
    /// Button handler. It records the index, labels the action from the active and owned state,
    /// then calls that blade's select method; only indexes 0 to 9 reach one.
    /// </summary>
    void OnBladeSelect(int currentIndex)
    {
        Debug.Log("Selected blade = " + blades[currentIndex].name);
        audioManager.Play("bladeSelect");
        // Set before the switch, because the select methods read it for the cost line.
        selectedButtonIndex = currentIndex;
       

        if (saveState.activeBlade == currentIndex)
        {
            bladeBuySelectActiveText.text = "Active";
        }
        else if (IsBladeOwned(currentIndex))
        {
            bladeBuySelectActiveText.text = "Select";
        }
        else
        {
            bladeBuySelectActiveText.text = "Buy";
        }


        // BasicBladeSelect rewrites the label itself to Active or Select; the other select methods
        // keep the label set above.
        switch (currentIndex)
        {
            case 0:

                BasicBladeSelect();

                break;
            case 1:

                EchoBladeSelect();

                break;
            case 2:

                VersatileBladeSelect();

                break;
            case 3:

                SnakeBladeSelect();

                break;
            case 4:


                FieryBladeSelect();

                break;
            case 5:


                WaterBladeSelect();

                break;
            case 6:
                LeafBladeSelect();

                break;
            case 7:
                AdaptiveBladeSelect();

                break;
            case 8:
                GlimmerBladeSelect();

                break;
            case 9:
                ElementalBladeSelect();

                break;



        }

        
    }

    /// <summary>
    /// True when bit index of the mask is set. For example, mask 9 and index 3 give 9 &amp; 8 = 8,
    /// so the blade is owned.
    /// </summary>
    public bool IsBladeOwned(int index)
    {
        return (saveState.isBladeOwned & (1 << index)) != 0;
    }

    public void OnBackClick()
    {
        // Also reached from Update when Escape is pressed.
        SceneManager.LoadScene("Menu");
    }





    // Use this for initialization
    void Start()
    {
        // InitShop plays sounds, so it must run after this lookup.
        audioManager = FindObjectOfType<AudioManager>();
        startPos = transform.position;
        InitShop();




    }

    void Awake()
    {
        // SaveManager.Instance must already exist and have loaded its state when this Awake runs.
        saveState = SaveManager.Instance.saveState;
        startPos = this.transform.position;
    }
    // Update is called once per frame
    void Update()
    {
        // Starts from the fixed rest position each frame, so the offset never builds up.
        Vector3 position = startPos;

        position.y += delta * Mathf.Sin(Time.time * speed);   //Moving up and down

        transform.position = position;

        // Lets the Escape key leave the shop like the back button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackClick();
        }


    }

    /// <summary>
    /// Unlike the other select methods, this one never adds a cost line. It sets the label by
    /// comparing activeBlade with selectedButtonIndex.
    /// </summary>
    public void BasicBladeSelect()
    {
        if (saveState.activeBlade == selectedButtonIndex)
        {
            bladeBuySelectActiveText.text = "Active";
        }
        else
        {
            bladeBuySelectActiveText.text = "Select";
        }
        bladeInfoText.text =
          "Basic blade \n" +
          " \n" +
          " Swipe to slice orbs! Slice 3 or more in quick succession for a combo, not much else to say about this little fella! Slices orbs decently \n" +
          " \n" +
          " Effects: \n" +
          " \n" +
          " None";

        // Enables only the model named BasicWhiteBlade, which is also the default activeBladeName
        // in SaveState.
        foreach (GameObject temp in blades)
        {
            if (temp.name == "BasicWhiteBlade")
            {
                temp.SetActive(true);
            }
            else
            {
                temp.SetActive(false);
            }


        }

    }

    /// <summary>
    /// Same pattern as the other select methods: set the description, enable only the model named
    /// EchoBlade, and add the price when the selected blade is not owned.
    /// </summary>
    public void EchoBladeSelect()
    {
        foreach (GameObject temp in blades)
        {
            if (temp.name == "EchoBlade")
            {
                temp.SetActive(true);
            }
            else
            {
                temp.SetActive(false);
            }


        }

        bladeInfoText.text =
          "Echo blade \n" +
          " \n" +
          " Said to be the older brother of the Basic blade, he slices through orbs with more velocity! \n" +
          " \n" +
          " Effects; \n" +
          " \n" +
          " Critical hits are worth +15 \n" +
          " \n" +
          " ";


        // The price row comes from selectedButtonIndex, not a fixed index, so this is right only
        // when that field holds this blade's index, as the callers here arrange.
        if (!(IsBladeOwned(selectedButtonIndex)))
        {
            bladeInfoText.text += "Cost: <color=#ff0000ff>  " + bladesCost[selectedButtonIndex][0] + "</color><color=#00ffffff>  " + bladesCost[selectedButtonIndex][1] + "</color><color=#ffff00ff>  " + bladesCost[selectedButtonIndex][2] + "</color>";

        }

    }

    /// <summary>
    /// Enables only SnakeBlade and shows its price if unowned; the text lists effects only.
    /// </summary>
    public void SnakeBladeSelect()
    {
        bladeInfoText.text =
          "Snake blade \n" +
          " \n" +
          " Leave colorful poison as you slice! \n" +
          " \n" +
          " Effects: \n" +
          " \n" +
          " 100 % Critical chance during slow motion \n" +
          " \n" +
          " Critical hits are worth 7 (-3) \n" +
          " \n" +
          " Gain extra 15 color when game ends (<color=#ff0000ff>+5 </color><color=#00ffffff>+5 </color><color=#ffff00ff>+5 </color>)  \n" +
          " \n" +
          " ";

        foreach (GameObject temp in blades)
        {
            if (temp.name == "SnakeBlade")
            {
                temp.SetActive(true);
            }
            else
            {
                temp.SetActive(false);
            }


        }


        if (!(IsBladeOwned(selectedButtonIndex)))
        {
            bladeInfoText.text += "Cost: <color=#ff0000ff>  " + bladesCost[selectedButtonIndex][0] + "</color><color=#00ffffff>  " + bladesCost[selectedButtonIndex][1] + "</color><color=#ffff00ff>  " + bladesCost[selectedButtonIndex][2] + "</color>";

        }

    }

    /// <summary>
    /// Enables only FieryBlade; the price row is again read through selectedButtonIndex.
    /// </summary>
    public void FieryBladeSelect()
    {
        bladeInfoText.text =
          "Fiery blade \n" +
          " \n" +
          " Burn all and everything! With frenzy prioritized, this is one of the best blades both for grinding and score! \n" +
          " \n" +
          " Effects: \n" +
          " \n" +
          " Gain extra <color=#ff0000ff>25</color> after each game \n" +
          " \n" +
          " Frenzy will always activate first \n" +
          " \n" +
          " Frenzy duration +2 seconds \n" +
          " \n" +
          " ";

        foreach (GameObject temp in blades)
        {
            if (temp.name == "FieryBlade")
            {
                temp.SetActive(true);
            }
            else
            {
                temp.SetActive(false);
            }


        }

        if (!(IsBladeOwned(selectedButtonIndex)))
        {
            bladeInfoText.text += "Cost: <color=#ff0000ff>  " + bladesCost[selectedButtonIndex][0] + "</color><color=#00ffffff>  " + bladesCost[selectedButtonIndex][1] + "</color><color=#ffff00ff>  " + bladesCost[selectedButtonIndex][2] + "</color>";

        }

    }

    /// <summary>
    /// Enables only WaterBlade and adds index 5's price, which is blue only, while the blade is not
    /// owned.
    /// </summary>
    public void WaterBladeSelect()
    {
        bladeInfoText.text =
          "Water blade \n" +
          " \n" +
          " Slice and splash! The best combination for great combos! \n" +
          " \n" +
          " Effects: \n" +
          " \n" +
          " Gain extra <color=#00ffffff>25</color> after each game \n" +
          " \n" +
          " Slow motion will always activate first \n" +
          " \n" +
          " Slow motion duration +2 seconds \n" +
          " \n" +
          " ";

        foreach (GameObject temp in blades)
        {
            if (temp.name == "WaterBlade")
            {
                temp.SetActive(true);
            }
            else
            {
                temp.SetActive(false);
            }


        }

        if (!(IsBladeOwned(selectedButtonIndex)))
        {
            bladeInfoText.text += "Cost: <color=#ff0000ff>  " + bladesCost[selectedButtonIndex][0] + "</color><color=#00ffffff>  " + bladesCost[selectedButtonIndex][1] + "</color><color=#ffff00ff>  " + bladesCost[selectedButtonIndex][2] + "</color>";

        }

    }

    /// <summary>
    /// Enables only LeafBlade; its row, index 6, asks for all three colours.
    /// </summary>
    public void LeafBladeSelect()
    {
        bladeInfoText.text =
          "Leaf blade \n" +
          " \n" +
          " Leave sharp leaves as you slice and leave the orbs hopeless! Enough? Ok I'll leave. \n" +
          " \n" +
          " Effects: \n" +
          " \n" +
          " Gain extra <color=#ffff00ff>25</color> after each game \n" +
          " \n" +
          " +2 score per slice \n" +
          " \n" +
          " Double score prioritized \n" +
          " \n" +
          " Double score +2 seconds \n" +
          " \n" +
          " ";

        foreach (GameObject temp in blades)
        {
            if (temp.name == "LeafBlade")
            {
                temp.SetActive(true);
            }
            else
            {
                temp.SetActive(false);
            }


        }

        if (!(IsBladeOwned(selectedButtonIndex)))
        {
            bladeInfoText.text += "Cost: <color=#ff0000ff>  " + bladesCost[selectedButtonIndex][0] + "</color><color=#00ffffff>  " + bladesCost[selectedButtonIndex][1] + "</color><color=#ffff00ff>  " + bladesCost[selectedButtonIndex][2] + "</color>";

        }

    }

    /// <summary>
    /// Enables only ElementalBlade, index 9, the last row of bladesCost.
    /// </summary>
    public void ElementalBladeSelect()
    {
        bladeInfoText.text =
          "Elemental Chaos blade \n" +
          " \n" +
          " The ultimate elemental blade! \n" +
          " \n" +
          " Effects: \n" +
          " \n" +
          " Game duration -10s \n" +
          " \n" +
          " +4 score per slice \n" +
          " \n" +
          " Critical hits are worth +50 \n" +
          " \n" +
          " Power ups duration +4s \n" +
          " \n" +
          " 100% Crit chance in slow motion \n" +
          " \n" +
          "";

        foreach (GameObject temp in blades)
        {
            if (temp.name == "ElementalBlade")
            {
                temp.SetActive(true);
            }
            else
            {
                temp.SetActive(false);
            }


        }

        if (!(IsBladeOwned(selectedButtonIndex)))
        {
            bladeInfoText.text += "Cost: <color=#ff0000ff>  " + bladesCost[selectedButtonIndex][0] + "</color><color=#00ffffff>  " + bladesCost[selectedButtonIndex][1] + "</color><color=#ffff00ff>  " + bladesCost[selectedButtonIndex][2] + "</color>";

        }

    }

    /// <summary>
    /// Enables only AdaptiveBlade and adds its price while unowned.
    /// </summary>
    public void AdaptiveBladeSelect()
    {
        bladeInfoText.text =
          "Adaptive blade \n" +
          " \n" +
          " Adapt to all situations! \n" +
          " \n" +
          " Effects: \n" +
          " \n" +
          " Game duration +15s \n" +
          " \n" +
          " Critical hits are worth 15 \n" +
          " \n" +
          " Gain extra 50 of a random color when game ends \n" +
          " \n" +
          "";

        foreach (GameObject temp in blades)
        {
            if (temp.name == "AdaptiveBlade")
            {
                temp.SetActive(true);
            }
            else
            {
                temp.SetActive(false);
            }


        }

        if (!(IsBladeOwned(selectedButtonIndex)))
        {
            bladeInfoText.text += "Cost: <color=#ff0000ff>  " + bladesCost[selectedButtonIndex][0] + "</color><color=#00ffffff>  " + bladesCost[selectedButtonIndex][1] + "</color><color=#ffff00ff>  " + bladesCost[selectedButtonIndex][2] + "</color>";

        }

    }

    /// <summary>
    /// Enables only VersatileBlade; the extra braces inside only group statements.
    /// </summary>
    public void VersatileBladeSelect()    //Poweruptime +2
    {

        {
            bladeInfoText.text =
            "Versatile blade \n" +
            " \n" +
            " It is said this blade can do anything. Well, not according to the effects! Extending power ups is not so bad though \n" +
            " \n" +
            " Effects: \n" +
            " \n" +
            " Power ups duration increased by 2 seconds \n" +
            " \n" +
            " ";

            foreach (GameObject temp in blades)
            {
                if (temp.name == "VersatileBlade")
                {
                    temp.SetActive(true);
                }
                else
                {
                    temp.SetActive(false);
                }


            }

            if (!(IsBladeOwned(selectedButtonIndex)))
            {
                bladeInfoText.text += "Cost: <color=#ff0000ff>  " + bladesCost[selectedButtonIndex][0] + "</color><color=#00ffffff>  " + bladesCost[selectedButtonIndex][1] + "</color><color=#ffff00ff>  " + bladesCost[selectedButtonIndex][2] + "</color>";

            }

        }

    }

    /// <summary>
    /// Enables only GlimmerBlade and adds its price while unowned.
    /// </summary>
    public void GlimmerBladeSelect()
    {
        bladeInfoText.text =
          "Glimmer blade \n" +
          " \n" +
          " Apparently a group of versatile blades, merged in one! \n" +
          " \n" +
          " Effects: \n" +
          " \n" +
          " Power ups duration +4s \n" +
          " \n" +
          " +3 score per slice \n" +
          " \n" +
          " Critical hits are worth +20 \n" +
          " \n" +
          " ";

        foreach (GameObject temp in blades)
        {
            if (temp.name == "GlimmerBlade")
            {
                temp.SetActive(true);
            }
            else
            {
                temp.SetActive(false);
            }


        }

        if (!(IsBladeOwned(selectedButtonIndex)))
        {
            bladeInfoText.text += "Cost: <color=#ff0000ff>  " + bladesCost[selectedButtonIndex][0] + "</color><color=#00ffffff>  " + bladesCost[selectedButtonIndex][1] + "</color><color=#ffff00ff>  " + bladesCost[selectedButtonIndex][2] + "</color>";

        }

    }


    /// <summary>
    /// Matches labels by GameObject name; a label with any other name shows 0.
    /// </summary>
    public void SetColorCurrencyValuesText()
    {
        foreach (Text text in colorCurrency)
        {
            switch (text.name)
            {
                case "TextRedColor":

                    text.text = saveState.redColor.ToString();

                    break;
                case "TextBlueColor":

                    text.text = saveState.blueColor.ToString();

                    break;
                case "TextYellowColor":

                    text.text = saveState.yellowColor.ToString();

                    break;
                default:

                    text.text = "0";

                    break;


            }

        }

    }


    /// <summary>
    /// Action button handler. An owned blade becomes active; an unowned one is bought if affordable
    /// and then made active. Every path saves, even a failed purchase.
    /// </summary>
    public void SwitchBladeState()
    {
        if (IsBladeOwned(selectedButtonIndex))
        {
            bladeBuySelectActiveText.text = "Active";
            if (IsBladeOwned(selectedButtonIndex))
            {
                SetBlade(selectedButtonIndex);
            }
        }
        else
        {
            // This stays only if the purchase fails; success overwrites it with Active.
            bladeBuySelectActiveText.text = "Buy";
            if (BuyBlade(selectedButtonIndex, bladesCost[selectedButtonIndex]))
            {
                bladeBuySelectActiveText.text = "Active";
                SetBlade(selectedButtonIndex);
            }
            else
            {
                Debug.Log("Not enough gold");
            }
        }
        
            SaveManager.Instance.Save();
    }

    /// <summary>
    /// Moves testingForCanvasPosition by a vertical offset for each index, starting from where it
    /// is now, so repeated calls add up. For example, index 3 lowers it by 70 and index 9 raises it
    /// by 700. It also redraws the blade info. Any index outside 0 to 9 redraws the basic blade and
    /// leaves the marker where it is.
    /// </summary>
    public void ParticleForBlade(int index)
    {
        float x = testingForCanvasPosition.gameObject.transform.position.x;
        float z = testingForCanvasPosition.gameObject.transform.position.z;
        float y = testingForCanvasPosition.gameObject.transform.position.y;

        switch (index)
        {
            case 0:
                BasicBladeSelect();
                testingForCanvasPosition.gameObject.transform.position = new Vector3(x, y - 500, z);
                break;

            case 1:
                EchoBladeSelect();
                testingForCanvasPosition.gameObject.transform.position = new Vector3(x, y - 300, z);
                break;

            case 2:
                VersatileBladeSelect();
                testingForCanvasPosition.gameObject.transform.position = new Vector3(x, y - 150, z);
                break;

            case 3:
                SnakeBladeSelect();
                testingForCanvasPosition.gameObject.transform.position = new Vector3(x, y - 70, z);
                break;

            case 4:
                FieryBladeSelect();
                testingForCanvasPosition.gameObject.transform.position = new Vector3(x, y - 5, z);
                break;

            case 5:
                WaterBladeSelect();
                testingForCanvasPosition.gameObject.transform.position = new Vector3(x, y + 5, z);
                break;

            case 6:
                LeafBladeSelect();
                testingForCanvasPosition.gameObject.transform.position = new Vector3(x, y + 50, z);
                break;

            case 7:
                AdaptiveBladeSelect();
                testingForCanvasPosition.gameObject.transform.position = new Vector3(x, y + 150, z);
                break;

            case 8:
                GlimmerBladeSelect();
                testingForCanvasPosition.gameObject.transform.position = new Vector3(x, y + 500, z);
                break;

            case 9:
                ElementalBladeSelect();
                testingForCanvasPosition.gameObject.transform.position = new Vector3(x, y + 700, z);
                break;

            default:
                BasicBladeSelect();
                break;



        }
    }


    //AdLogic
    
    public void WatchAd()
    {
        // adsWatched rises before the ad plays, so skipped or failed ads count too. The outcome
        // arrives later through HandleAdResult.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            saveState.adsWatched += 1;
            Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleAdResult });
        }
        else
        {
            // The pop-up stays open with this message, so the player can try again or close it.
            popUp.text = "Sorry, \n" +
            " \n" +
            " Seems no ad is avaialable right now";
        }
    }

    public void ClosePopUp()
    {
        watchAnAdPopUp.SetActive(false);
    }

    /// <summary>
    /// Callback from Advertisement.Show. Only Finished pays 35 of each colour, so red 100 becomes
    /// 135 and the pop-up closes. Other results just change the pop-up text. It saves either way,
    /// which also keeps the adsWatched count from WatchAd.
    /// </summary>
    void HandleAdResult(ShowResult result)
    {
        if(result == ShowResult.Finished)
        {
            watchAnAdPopUp.SetActive(false);
            saveState.blueColor += 35;
            saveState.redColor += 35;
            saveState.yellowColor += 35;

            SetColorCurrencyValuesText();
        }
        else
        {
            popUp.text = "Something went wrong, must've canceled the ad?";
        }

        SaveManager.Instance.Save();
    }
}
