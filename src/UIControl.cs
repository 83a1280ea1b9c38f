using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's HUD: the ammo labels of the current weapon and the health bar.
/// </summary>
public class UIControl : MonoBehaviour
{
    public Text Ammo;
    public Text Magazine;
    [SerializeField] Image healthFiller;
    [SerializeField] Text healthText;

    public void ShowHealth(float health, float maxHealth)
    {
        healthFiller.fillAmount = Mathf.Clamp01(health / maxHealth);
        healthText.text = Mathf.Max(0, health).ToString("0");
    }
}
