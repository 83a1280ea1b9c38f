/*
 * Runs a timed hostage rescue. Start resets the hostage's animator state, listens for the gameplay
 * timer and starts it with rescueTime. A Completed timer fails the mission and a Stop timer
 * completes it. Rescue runs once: it switches the animation, shows a thank-you message and counts
 * an achievement. When targetPoint is set, it also stops the timer and walks the hostage there on
 * the NavMesh agent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Belderix.Mission{
    public class HostageRescue : MonoBehaviour
    {
        [SerializeField] bool isRescue;
        [SerializeField]
        [Range(0,10)]
        private int animationIndex;
        [SerializeField]
        private Transform targetPoint;
        Animator anim;
        UnityEngine.AI.NavMeshAgent agent;

        [SerializeField]
        private float rescueTime = 100f;
        // Start is called before the first frame update
        void Start()
        {
            agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
            anim = GetComponent<Animator>();
            isRescue = false;
            anim.SetBool("IsRescue", isRescue);
            // animationIndex, limited to 0 to 10 in the inspector, is passed as the Blend float.
            anim.SetFloat("Blend", animationIndex);
            // Subscribes to a static event, so it must unsubscribe when done; both end cases below
            // do this before ending the mission, and OnDestroy when the scene goes first.
            GamePlayUI.TimerEvent += GamePlayUI_TimerEvent;
            GameController.Instance.gameplayUI.StartTimer(rescueTime);
        }

        private void GamePlayUI_TimerEvent(GamePlayUI.TimerState type)
        {
            switch (type)
            {
                case GamePlayUI.TimerState.Completed:
                    GamePlayUI.TimerEvent -= GamePlayUI_TimerEvent;
                    AdsManager.Instance.SetLevelFailedProblem(Generic.Instance.gameData.SelectedMission.No, "Hostage Rescue Time Out");
                    GameController.Instance.OnMissionFailed();
                    break;

                case GamePlayUI.TimerState.Stop:
                    GamePlayUI.TimerEvent -= GamePlayUI_TimerEvent;
                    GameController.Instance.OnMissionCompleted();
                    break;

                default:
                    break;
            }
        }

        void OnDestroy()
        {
            GamePlayUI.TimerEvent -= GamePlayUI_TimerEvent;
        }

        public void Rescue()
        {
            if (isRescue)
                return;
            isRescue = true;
            anim.SetBool("IsRescue", isRescue);
            GameController.Instance.gameplayUI.ShowMessage("Rescue", "Thanks You Commandor for helping me.", true);

            if (Belderix.Achievements.AchievementsManager.Instance)
            {
                Belderix.Achievements.AchievementsManager.Instance.UpdateAchievements(Achievements.Type.RescueMission, 1);
            }

            // Detaching lets the agent move the hostage in world space, apart from its former
            // parent.
            transform.parent = null;
            // Without a targetPoint, the timer is not stopped here.
            if (targetPoint != null)
            {
                StartCoroutine(Run());
            }
        }

        void DeActive()
        {
            gameObject.SetActive(false);
        }
        IEnumerator Run()
        {
            GameController.Instance.gameplayUI.StopTimer();
            yield return new WaitForSeconds(1f);
            agent.SetDestination(targetPoint.position);
            // The short pause gives the agent time to compute its path; while a path is pending,
            // remainingDistance can read as zero, which would end the wait below at once.
            yield return new WaitForSeconds(0.1f);
            anim.SetBool("Run", true);
            yield return new WaitUntil(() => IsAgentReach());
            anim.SetBool("Run", false);
            agent.isStopped = true;
            StopCoroutine(Run());
        }

        bool IsAgentReach()
        {
            // Counts as arrived within 0.2 units of the stopping distance: with stoppingDistance
            // 0.5, anything under 0.7 is enough.
            if (agent.remainingDistance < agent.stoppingDistance + 0.2f)
                return true;

            return false;
        }
    }
}
