using Belderix;
using Belderix.Inventory;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The main menu: its dialog box and weapon tutorial, the free item offer at start, and the
/// loading of a mission.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    public GameBox gameBox;
    public GameTutorial weaponTutorial;
    [SerializeField] MissionClaimInventory claimInventory;

    private static MainMenuController _instance;

    public static MainMenuController Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType<MainMenuController>();
            }
            return _instance;
        }
    }

    void Start()
    {
        claimInventory.CheckClaimInventory();
    }

    public void OnLoadingButtonClick()
    {
        SceneManager.LoadScene("Gameplay");
    }
}
