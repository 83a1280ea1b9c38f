/*
 * Drives a rescue vehicle from a start point to its target on the NavMesh, then parks it as an
 * obstacle. RescueMission runs once, teleports the vehicle to the start and launches
 * ReachOnTarget. ReachOnTarget swaps the obstacle for the agent, sets the destination, plays the
 * siren and waits on IsReached. On arrival it sets IsArrived, shows the indicator, plays the help
 * clip and swaps back to the obstacle. Close to the target, IsReached also eases the vehicle's
 * rotation toward the target's rotation. Separately, ShowEscapeHint shows a hint for three
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Belderix;

namespace Belderix.Missions
{
    public class MissionRescueVehicle : MonoBehaviour
    {
        [SerializeField] GameObject indicatorPoint;
        [Header("----Sounds--")]
        [SerializeField] AudioSource audioSource;
        [SerializeField] AudioClip siren;
        [SerializeField] AudioClip help;
        [SerializeField]
        bool isTest;
        [SerializeField] Transform targetPoint;
        [SerializeField] Transform startPoint;
        NavMeshAgent agent;
        NavMeshObstacle agentObstacle;
        bool IsRescue;
        bool isHintShow;
        /// <summary>True once the vehicle stands at its rescue point.</summary>
        public bool IsArrived { get; private set; }

        [SerializeField]
        GameObject escapeHint;

        /// <summary>
        /// Used both as the agent's speed and as the rate of the final rotation easing.
        /// </summary>
        [Range(3, 20), SerializeField]
        float speed = 10;
        [Range(1, 20), SerializeField]
        float rotationDistance = 5;


        private void Start()
        {
            agent = GetComponent<NavMeshAgent>();
            agentObstacle = GetComponent<NavMeshObstacle>();
            agent.speed = speed;
        }

        IEnumerator ReachOnTarget()
        {
            yield return new WaitForSeconds(1);
            indicatorPoint.SetActive(false);
            // Only one of the obstacle and the agent is enabled at a time. The agent is used while
            // driving, and the obstacle when parked.
            agentObstacle.enabled = false;
            agent.enabled = true;
            agent.updateRotation = true;
            agent.SetDestination(targetPoint.position);
            audioSource.PlayOneShot(siren);
            yield return new WaitUntil(() => IsReached);
            IsArrived = true;
            indicatorPoint.SetActive(true);
            audioSource.PlayOneShot(help);
            agent.enabled = false;
            agentObstacle.enabled = true;
            StopCoroutine("ReachOnTarget");
        }

        bool IsReached
        {
            get
            {
                // hasPath is required, so a path still being computed does not count as arrival.
                // Arrival means within stoppingDistance plus one unit.
                if (agent.hasPath && agent.remainingDistance < agent.stoppingDistance + 1f)
                {
                    return true;
                }
                else if (agent.hasPath && agent.remainingDistance < rotationDistance)
                {
                    // The blend fraction grows as the vehicle closes in. With speed 10 and a frame
                    // time of 0.02, it is 0.04 at 5 units and 0.2 at 1 unit. updateRotation is
                    // turned off so the agent does not overwrite the eased rotation.
                    transform.rotation = Quaternion.Slerp(transform.rotation, targetPoint.rotation, Time.deltaTime * speed / agent.remainingDistance);
                    agent.updateRotation = false;

                }
                return false;
            }
        }

        /// <summary>
        /// Later calls are ignored, so MissionHandler may call this on every wave. The start point
        /// only sets the initial position.
        /// </summary>
        public void RescueMission(Transform start, Transform target)
        {
            if (IsRescue == false)
            {
                IsRescue = true;
                startPoint = start;
                targetPoint = target;
                transform.position = startPoint.position;
                StartCoroutine(ReachOnTarget());

            }

        }

        public void MissionComplete()
        {
            GameController.Instance.OnMissionCompleted();
        }
        /// <summary>
        /// Requests made while the hint is showing are ignored. The hint hides itself three seconds
        /// after it appears.
        /// </summary>
        public void ShowEscapeHint()
        {
            if (isHintShow == false)
            {
                isHintShow = true;
                escapeHint.SetActive(isHintShow);

                CancelInvoke("HideEscapeHint");
                Invoke("HideEscapeHint", 3);
            }
        }



        void HideEscapeHint()
        {
            isHintShow = false;
            escapeHint.SetActive(isHintShow);
        }
    }
}
