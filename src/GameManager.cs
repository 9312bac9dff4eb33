/*
 * Scene-level singleton holding references to the player, camera, UI, jelly, and level generator,
 * plus the coin counts. Awake registers the first instance and destroys the GameObject of any
 * later duplicate. Start caps the frame rate, loads the saved coin total from PlayerPrefs, and
 * shows it. AddCoin and ClearCurrentCoins keep the run's coin label in step, and SaveCoins stores
 * the total, including on quit.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private static GameManager _instance;
    public static GameManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public Player player;
    public GameObject GameCamera;
    public GameplayUIManager gameplayUI;
    public bool hasRetried;
    public int totalCoinsCollected;
    public int currentCoinsCollected;
    public CoinsUI coinsUI;
    public JellyPowerUp jelly;
    public LevelGenerator LvlGenerator;
    private void Awake()
    {
        // Runs before the duplicate check, so even an instance about to be destroyed refreshes its
        // flag.
        RefreshRemovedAds();
        if (_instance != null && _instance != this)
        {
            // Destroys the whole GameObject, so every other component on a duplicate goes with it.
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
        }
    }

    private bool _HasRemovedAds;
    public bool HasRemovedAds { get { return _HasRemovedAds; } }



    // Start is called before the first frame update
    void Start()
    {
        Application.targetFrameRate = 60;
        // vSync must be off for targetFrameRate to take effect.
        QualitySettings.vSyncCount = 0;
        // GetInt returns 0 for a missing key, so a first launch starts with zero coins.
        totalCoinsCollected = PlayerPrefs.GetInt("coinsCollected");
        // Replaces any inspector-assigned coinsUI with the first CoinsUI found in the scene.
        coinsUI = FindObjectOfType<CoinsUI>();
        coinsUI.totalCoinsText.text = totalCoinsCollected.ToString();
    }

    public void RefreshRemovedAds()
    {
        // Only a stored value of exactly 1 counts as purchased; a missing key reads as 0.
        _HasRemovedAds = PlayerPrefs.GetInt("RemoveAdsPurchased") == 1 ? true : false;
    }

    private void OnApplicationQuit()
    {
        SaveCoins();
    }

    public void SaveCoins()
    {
        PlayerPrefs.SetInt("coinsCollected", totalCoinsCollected);
    }
    
    public void AddCoin()
    {
        currentCoinsCollected++;
        // The label shows this run's coins only; the saved total is separate.
        coinsUI.currentCoinsText.text = currentCoinsCollected.ToString();
    }

    public void ClearCurrentCoins()
    {
        currentCoinsCollected = 0;
        coinsUI.currentCoinsText.text = currentCoinsCollected.ToString();
    }
}
