using Belderix;
using Belderix.Inventory;
using UnityEngine;

/// <summary>
/// Holds the game data and the inventory data, and the player's cash and xp. Made in the main
/// menu and kept across scene loads; a second copy made by a later main menu removes itself.
/// </summary>
public class Generic : MonoBehaviour
{
    public GameData gameData;
    public InventoryDetail ivDetail;
    [SerializeField] int startCash = 1000;

    private static Generic _instance;

    public static Generic Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType<Generic>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        gameData.SetUnlockedMission();
    }

    /// <summary>
    /// Assigning adds to the saved total: Cash = -price pays, Cash = reward earns.
    /// </summary>
    public int Cash
    {
        get
        {
            return PlayerPrefs.GetInt("Cash", startCash);
        }
        set
        {
            PlayerPrefs.SetInt("Cash", Cash + value);
        }
    }

    /// <summary>
    /// Assigning adds to the saved total, like Cash.
    /// </summary>
    public int Xp
    {
        get
        {
            return PlayerPrefs.GetInt("Xp", 0);
        }
        set
        {
            PlayerPrefs.SetInt("Xp", Xp + value);
        }
    }

    public void AddSKU(string sku)
    {
        gameData.AddSKU(sku);
    }
}
