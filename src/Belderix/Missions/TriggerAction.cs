/*
 * After a delay, sets flags on the input control's cover script according to the configured
 * action, then deactivates this object. Apply is an iterator, so a caller must run it through
 * StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Belderix.Missions
{
    public class TriggerAction : MonoBehaviour
    {

        public enum Type { SlideCover, CloseCover }
        [SerializeField] Type action;



        public IEnumerator Apply(float delay)
        {
            yield return new WaitForSeconds(delay);
            switch (action)
            {
                case Type.SlideCover:
                    GameController.Instance.inputControl.Cover_Script.Cover = true;
                    break;
                case Type.CloseCover:
                    // CloseCover sets CloseCall before Cover, while SlideCover sets only Cover.
                    GameController.Instance.inputControl.Cover_Script.CloseCall = true;
                    GameController.Instance.inputControl.Cover_Script.Cover = true;
                    break;
                default:
                    break;
            }
            // Deactivating the object makes the trigger fire only once.
            gameObject.SetActive(false);
            StopAllCoroutines();
        }


    }
}
