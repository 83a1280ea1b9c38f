/*
 * Drives an enemy van along the NavMesh to targetPoint, turning it to the point's rotation as it
 * closes in, then releases its attackers and starts its gunner. The agent and obstacle components
 * swap so only one is enabled at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class GangsterVan : MonoBehaviour
{
    [SerializeField]
    private Transform targetPoint;
    private NavMeshAgent agent;
    private NavMeshObstacle agentObstacle;
    [Range(3f, 20f)]
    [Header("-----------------Controls")]
    [Space]
    [SerializeField]
    private float speed = 10f;
    [SerializeField]
    [Range(1f, 20f)]
    private float rotationDistance = 5f;

    [Space]
    [Header("-----------------Attacker")]
    [SerializeField]
    private List<GangsterAttack> attackers;

    [SerializeField]
    private GangsterGunner gunner;

    private bool IsAttacker;

    private void Attack()
    {
        StartCoroutine(AttackOnTarget());
    }

    IEnumerator AttackOnTarget()
    {
        // The obstacle is off while the agent drives and back on after arrival, so other agents
        // path around the parked van.
        agentObstacle.enabled = false;
        agent.enabled = true;

        agent.updateRotation = true;
        agent.SetDestination(targetPoint.position);
        yield return new WaitUntil(() => IsReached);
        agent.enabled = false;
        agentObstacle.enabled = true;
        StopCoroutine("AttackOnTarget");
    }
    bool IsReached
    {
        get
        {
            if (agent.hasPath && agent.remainingDistance < agent.stoppingDistance + 0.5f)
            {
                return true;
            }
            // With stoppingDistance 0 and rotationDistance 5, turning takes over under 5 units,
            // attackers drop under 2.5, and arrival is under 0.5.
            if (agent.hasPath && agent.remainingDistance < agent.stoppingDistance + rotationDistance)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, targetPoint.rotation, Time.deltaTime * speed/ agent.remainingDistance);
                agent.updateRotation = false;

                if (agent.remainingDistance + agent.stoppingDistance < 2.5f) {
                    DropAttacker();
                }
            }
            return false;
        }
    }

    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        agentObstacle = GetComponent<NavMeshObstacle>();
        agent.speed = speed;
        Attack();
    }

    private void DropAttacker() {
        // Runs once; null list entries are skipped.
        if (IsAttacker)
            return;
        IsAttacker = true;
        foreach (GangsterAttack item in attackers)
        {
            if (item != null)
            {
                item.Attack();
            }
        }
        gunner.Attack(true);
    }
}
