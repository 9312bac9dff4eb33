/*
 * Persistent singleton holding the store manager and the background-music low-pass filter. Awake
 * keeps the first instance across scene loads and destroys the GameObjects of later duplicates.
 */
using UnityEngine;

public class GameServices : MonoBehaviour
{
    private static GameServices _instance;
    public static GameServices Instance
    {
        get
        {
            return _instance;
        }
    }

    public StoreManager storeManager;
    public AudioLowPassFilter bgmLowPassFilter;

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            _instance = this;
        }

        DontDestroyOnLoad(gameObject);
    }
}
