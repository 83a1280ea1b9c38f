using Belderix;
using Belderix.Enum;
using Belderix.Inventory;
using Belderix.Mission;
using Belderix.Missions;
using UnityEngine;

/// <summary>
/// The player. It registers itself with GameController, feeds its animation state the speed it
/// moves at, uses the health pack, and acts on what it walks onto: a cover trigger, the wave
/// point, the hostage, the rescue vehicle.
/// </summary>
public class InputControl : MonoBehaviour
{
    [HideInInspector] public AnimStates AS_Script;
    [HideInInspector] public CoverSystemControl Cover_Script;
    public CameraRig.Shoulder shoulder = CameraRig.Shoulder.Right;
    /// <summary>
    /// The speed in units per second at which the animation speed reads 1.
    /// </summary>
    [SerializeField] float walkSpeed = 4;
    [SerializeField] float coverTriggerDelay = 0.5f;
    Health health;
    Vector3 lastPosition;

    void Awake()
    {
        AS_Script = GetComponent<AnimStates>();
        Cover_Script = GetComponent<CoverSystemControl>();
        health = GetComponent<Health>();
        lastPosition = transform.position;
        GameController.Instance.inputControl = this;
    }

    void OnEnable()
    {
        InventorySystem.ItemUse += InventoryItemUse;
    }

    void OnDisable()
    {
        InventorySystem.ItemUse -= InventoryItemUse;
    }

    void Update()
    {
        if (Time.deltaTime > 0)
        {
            AS_Script.Speed = Mathf.Clamp01(Vector3.Distance(transform.position, lastPosition) / Time.deltaTime / walkSpeed);
        }
        lastPosition = transform.position;
    }

    /// <summary>
    /// Stops the player at the end of a mission.
    /// </summary>
    public void ControlsPaused()
    {
        AS_Script.Speed = 0;
        AS_Script.Sprint = false;
        AS_Script.Aiming = false;
        enabled = false;
    }

    public void SwitchShoulder(CameraRig.Shoulder value)
    {
        shoulder = value;
    }

    /// <summary>
    /// Uses one health pack, if the player holds one; the inventory applies it a second later.
    /// </summary>
    public void UseHealthPack()
    {
        Details pack = Generic.Instance.ivDetail.getCurrentDetail(InventoryType.HealthPack);
        if (pack != null && pack.amount > 0)
        {
            InventorySystem.Instance.DirectUse(InventoryType.HealthPack, 1);
        }
    }

    /// <summary>
    /// A used health pack brings the player back to full health.
    /// </summary>
    void InventoryItemUse(InventoryType type, float amount)
    {
        if (type == InventoryType.HealthPack && amount > 0)
        {
            health.UpdateHealth(health.maxHealth);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        TriggerAction action = other.GetComponent<TriggerAction>();
        if (action)
        {
            StartCoroutine(action.Apply(coverTriggerDelay));
        }
        HostageRescue hostage = other.GetComponent<HostageRescue>();
        if (hostage)
        {
            hostage.Rescue();
        }
        MissionRescueVehicle vehicle = other.GetComponent<MissionRescueVehicle>();
        if (vehicle && vehicle.IsArrived)
        {
            // Getting in, once it stands at its rescue point, is the generic action button;
            // removing first keeps one subscription.
            vehicle.ShowEscapeHint();
            GamePlayUI.onClick -= vehicle.MissionComplete;
            GamePlayUI.onClick += vehicle.MissionComplete;
            GameController.Instance.gameplayUI.ShowButton(null, true);
        }
        // The wave point is the mission's indicator.
        if (other.CompareTag("Indicator"))
        {
            GameController.Instance.missionHandler.ReachedOnPoint();
        }
    }
}
