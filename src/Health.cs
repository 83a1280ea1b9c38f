/*
 * Tracks a character's health, derives alive from it each frame and sets the Animator's Dead flag.
 * Damage, healing and respawn change the value; Update reacts on the next frame. For an offline
 * player with input, it also shows health in the UI, reports a failed level once per death and
 * uses a health pack at a quarter of maximum. Damage also alerts an attached AI brain.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    public float health = 100.0f;
    public bool Invincible = false;
    public bool alive;
    public bool canRespawn = false;
    public Transform RespawnLocation;
    Animator anim;
    public AudioClip hurtSFX;

    [HideInInspector]
    public float maxHealth;

    UIControl ui;

    TDKAI_Brain aiBrain;

    private bool isDead;
    internal bool isHealthReminder;

    void Start()
    {
        // The player gets triple health on mission 1: 100 becomes 300, and that becomes the
        // maximum.
        if(GetComponent<InputControl>() && Generic.Instance.gameData.SelectedMission.No == 1)
        {
            health += health * 2;
        }
        maxHealth = health;
        aiBrain = GetComponent<TDKAI_Brain>();

        if(aiBrain != null)
        {
            // An AI-driven object animates through its brain's Player object, not its own
            // Animator.
            anim = aiBrain.Player.GetComponent<Animator>();
        }
        else if (GetComponent<Animator>())
        {
            anim = GetComponent<Animator>();
        }
    }

    void Update()
    {
        // Anything under 1 counts as dead, for example 0.5. An object with no Animator and no AI
        // brain has no animation to set.
        if (health < 1.0f)
        {
            alive = false;
            if (anim) anim.SetBool("Dead", true);
        }
        else
        {
            alive = true;
            if (anim) anim.SetBool("Dead", false);
        }

        if (canRespawn == true)
        {
            if (!alive)
            {
                // While dead, Respawn is scheduled 5 seconds ahead; coming back alive cancels all
                // pending invokes on this component.
                Invoke("Respawn", 5f);
            }
            else
            {
                CancelInvoke();
            }
        }

        // Update the UI to reflect the player currentHealth, etc...
        if (GetComponent<InputControl>())
        {
            if (GetComponent<PhotonView>())
            {
                if (GetComponent<PhotonView>().isMine)
                {
                }
            }
            else
            {
                if (!ui)
                {
                    ui = GetComponent<UIControl>();
                }

                // Needs a UIControl on the same object.
                ui.ShowHealth(health, maxHealth);

                if (health < 1.0f)
                {
                    Belderix.GameController.Instance.WaitForMissionEnd();
                    // Failure is reported once a death, and the potion flag is cleared.
                    if (!isDead)
                    {
                        // Level Failed
                        AdsManager.Instance.SetLevelFailedProblem(Generic.Instance.gameData.SelectedMission.No, "Health is Zero");
                        // isDead stays set until Respawn.
                        isDead = true;
                        isHealthReminder = false;
                    }

                }
                else if (!isHealthReminder && health / maxHealth <= 0.25f)
                {
                    isHealthReminder = true;
                    // use the potion
                    Belderix.GameController.Instance.inputControl.UseHealthPack();
                }
            }
        }
    }

    [PunRPC]
    public void Takedamage(float damage)
    {
        if (!Invincible)
        {
            // Health is not clamped here and can go below zero; the next Update treats anything
            // under 1 as dead.
            health = health - damage;

            if (hurtSFX)
            {
                AudioSource.PlayClipAtPoint(hurtSFX, transform.position, 0.7f);
            }

            if (ui)
            {
                ui.ShowHealth(health, maxHealth);
            }
            else
            {
                // An object with no cached UI raises the game-wide enemy alert instead.
                Belderix.GameController.Instance.IsAlertEnemy = true;
            }
        }
        // The AI brain is alerted even when invincible or for zero damage.
        if (aiBrain != null && !aiBrain.IsAlert)
        {
            aiBrain.Alert();
        }
    }

    [PunRPC]
    public void TakedamageReact()
    {
        // The hurt reaction plays only when BZWep is exactly 0.
        if (!Invincible && anim && anim.GetFloat("BZWep") == 0)
        {
            anim.SetTrigger("Hurt");
        }
    }

    public void Respawn()
    {
        alive = true;
        isDead = false;
        if (anim) anim.SetTrigger("Reset");
        // Restores the full maximum, including the mission bonus.
        health = maxHealth;
    }

    [PunRPC]
    public void HealthGenerate()
    {
        health += 30;
        // Heals 30 but never past the maximum: 290 of 300 becomes 300.
        health = Mathf.Clamp(health, 0f, maxHealth);
    }

    public void UpdateHealth(float _health)
    {
        // Negative values lower health too; the result is clamped between 0 and the maximum, and
        // the low-health reminder is re-armed.
        health += _health;
        isHealthReminder = false;
        health = Mathf.Clamp(health, 0f, maxHealth);

        if (ui)
        {
            ui.ShowHealth(health, maxHealth);
        }
    }
}
