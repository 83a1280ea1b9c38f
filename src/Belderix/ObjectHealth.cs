/*
 * Damage carries a hit's amount, distance and weapon type. ObjectHealth takes damage only from
 * weapons in its list, which defaults to AWP48, AWP and RPG, unless allWeapons is set. It ignores
 * all hits while godMode is on. The first hit that brings health to zero sends Death once. After
 * any accepted hit, an optional health bar shows the remaining fraction.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belderix
{
    [System.Serializable]
    public class Damage
    {
        public float value;
        public float distance = 1;
        public Belderix.Enum.InventoryType weapon = Belderix.Enum.InventoryType.Pistol;
    }
    public class ObjectHealth : MonoBehaviour
    {

        [SerializeField]
        [Header("................Health and Damage....................")]
        bool allWeapons;

        [SerializeField]
        List<Belderix.Enum.InventoryType> WeaponList = new List<Belderix.Enum.InventoryType>() { Belderix.Enum.InventoryType.AWP48, Belderix.Enum.InventoryType.AWP, Belderix.Enum.InventoryType.RPG };
        [SerializeField]
        float Health = 100;
        internal bool godMode;
        [SerializeField]
        UnityEngine.UI.Image healthFiller;
        bool IsAlive = true;
        /// <summary>
        /// Stays zero until the first accepted hit and is then set to the health before that hit.
        /// With 100 health and 30 damage, it becomes 70 + 30 = 100 and the fill is 0.7.
        /// </summary>
        float maxHealth;
        public void TakeDamage(Damage _damage)
        {

            print(gameObject.name + ":" + _damage.value);
            if (IsAlive)
            {
                if (allWeapons || WeaponList.Contains(_damage.weapon))
                {
                    if (!godMode)
                    {
                        Health -= _damage.value;
                        if (Health <= 0)
                        {
                            IsAlive = false;
                            print("Death Function :" + gameObject.name);
                            // Calls Death on every component of this GameObject. IsAlive is
                            // cleared first, so no later hit repeats the call.
                            SendMessage("Death");
                        }
                        if (healthFiller != null)
                        {
                            if (maxHealth == 0)
                            {
                                maxHealth = Health + _damage.value;
                            }
                            healthFiller.fillAmount = (Health / maxHealth);
                            // Hides the bar's parent once health reaches zero.
                            healthFiller.transform.parent.gameObject.SetActive(Health > 0 ? true : false);
                        }

                    }
                }
            }
        }

    }
}
