/*
 * Keeps one SaveState alive across scenes. Awake makes the object persistent, starts Unity Ads,
 * publishes itself as Instance and loads. Save writes the whole state under a single PlayerPrefs
 * key after Helper serialises and encrypts it. Load reverses this, or on first run creates
 * defaults and saves them.
 */
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    public SaveState saveState;

    public static SaveManager Instance { get; set; }
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        Debug.Log("Ads initialized = " + UnityEngine.Advertisements.Advertisement.isInitialized);
        Debug.Log("Ads ready = " + UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"));
        Instance = this;

        Load();


    }

    public void Save()
    {
        PlayerPrefs.SetString("savefile1", Helper.EncryptString(Helper.Serialize(saveState)));
    }

    public void Load()
    {
        if (PlayerPrefs.HasKey("savefile1"))
        {
            saveState = Helper.Deserialize<SaveState>(Helper.DecryptString(PlayerPrefs.GetString("savefile1")));
            Debug.Log(PlayerPrefs.GetString("savefile1"));
            
        }
        else
        {
            saveState = new SaveState();
            Save();
        }
    }

    public void SendSaveState(int state)
    {
        Save();
    }


    public void DeleteSaves()
    {
        // Clears every PlayerPrefs key but leaves saveState in memory, so the next Save writes
        // that state back.
        PlayerPrefs.DeleteAll();
    }
 
}
