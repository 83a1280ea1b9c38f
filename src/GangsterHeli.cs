/*
 * Flies an enemy helicopter from its spawn to targetPoint, then opens the doors and turns on its
 * gunner. When the gunner's Die event fires, it closes the doors, flies 100 units straight ahead
 * and deactivates itself. Death instead shows an effect, lets physics drop the body and removes it
 * after 15 seconds.
 */
using System.Collections;
using UnityEngine;
using Belderix;

public class GangsterHeli : MonoBehaviour
{
    #region Params
    [Header("-----------------Attack")]
    [Space]
    [SerializeField]
    private bool IsDestroy;
    [Range(3f, 20f)]
    [SerializeField]
    private float speed = 10f;
    [Range(1f, 20f)]
    [SerializeField]
    private float rotationDistance = 5f;

    [SerializeField]
    private Transform targetPoint;

    [SerializeField]
    private GameObject wings;

    [SerializeField]
    private GameObject doors;

    [SerializeField]
    private GameObject destroyEffect;

    [Space]
    [Header("-----------------Gunner")]
    [SerializeField]
    private GangsterGunner gunner;
    #endregion
    private void Attack()
    {
        StartCoroutine(AttackOnTarget());
    }

    IEnumerator AttackOnTarget() {
        // WaitUntil evaluates IsReached each frame, and each evaluation moves the helicopter one
        // step.
        yield return new WaitUntil(() => IsReached);
        if (!IsDestroy)
        {
            // Subscribed only after arrival, and removed in EndTarget, so the exit runs once per
            // gunner death.
            gunner.Die += EndTarget;
            LeanTween.moveLocal(doors, new Vector3(0f, 0f, -2.25f), 0.4f);
            yield return new WaitForSeconds(0.3f);
            gunner.Attack(true);
        }
        StopCoroutine("AttackOnTarget");
    }
    bool IsReached
    {
        get
        {
            // Dividing by distance makes each step about speed*deltaTime units: speed 10,
            // deltaTime 0.02 and distance 50 give a 0.004 fraction, a 0.2 unit move.
            float distance = Mathf.Sqrt((targetPoint.position - transform.position).sqrMagnitude);

            transform.position = Vector3.Lerp(transform.position, targetPoint.position, Time.deltaTime * speed / distance);

            // Far away it faces the point; within rotationDistance it turns toward the point's own
            // rotation.
            if (distance < rotationDistance)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, targetPoint.rotation, Time.deltaTime * speed / distance);
            }
            else
            {
                transform.LookAt(targetPoint.position);
            }
            return distance < 1 ? true : false;
        }
    }

    //After Kill Enemy
    void EndTarget() {
        gunner.Die -= EndTarget;
        StartCoroutine(MoveToEndPosition());
    }

    IEnumerator MoveToEndPosition() {
        yield return new WaitForSeconds(1f);
        bool IsEnd = true;
        // Exit point fixed once from the facing at that moment, 100 units ahead.
        Vector3 endPos = transform.position + (transform.forward * 100);

        LeanTween.moveLocal(doors, Vector3.zero, 0.4f);

        yield return new WaitForSeconds(1f);

        while (IsEnd)
        {
            float distance = Mathf.Sqrt((endPos - transform.position).sqrMagnitude);

            transform.position = Vector3.Lerp(transform.position, endPos, Time.deltaTime * speed / distance);

            if (distance < 1)
            {
                IsEnd = false;
            }
            yield return new WaitForEndOfFrame();                                
        }
        gameObject.SetActive(false);
        StopAllCoroutines();
    }

    private void Start()
    {
        Attack();
    }

    void Death()
    {
        destroyEffect.SetActive(true);
        // A fresh Rigidbody puts the body under physics so it falls.
        gameObject.AddComponent<Rigidbody>();
        GameController.Instance.missionHandler.EnemyKilled();
        Destroy(gameObject, 15f);
    }
}
