/*
 * Moves an allied NPC along serialized routes, one route per wave, and lets it take damage and
 * die. Each wave index from GameController.WaveIndex goes to NextWay(int), which starts the
 * Movement coroutine toward that route's target. On arrival the agent stops and takes the route's
 * waiting pose. Animator parameters and agent speed are always written together in ApplyAnimation,
 * from the current route's movement and wait types. While walking, each arrival check also turns
 * the canvas toward the main player. Once TakeDamage brings Health to zero, the death trigger
 * fires, the agent halts, and NextWay does nothing from then on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;


namespace Belderix.Mission
{
    public class PlayerFriend : MonoBehaviour
    {
        /// <summary>
        /// Alive while above zero. NextWay refuses to move at zero or below, and TakeDamage only
        /// subtracts while the value is positive.
        /// </summary>
        [SerializeField]
        [Header("........Health......")]
        [Space(2)]
        float Health = 100;
        /// <summary>
        /// Scales the animation speed into agent speed. Run gives 2 * 2 = 4, Walk or Crouch gives
        /// 2, and waiting gives 0.
        /// </summary>
        [SerializeField] float moveSpeed = 2;
        Animator anim;
        NavMeshAgent agent;
        /// <summary>
        /// Index of the route the parameterless NextWay takes next. The wave event overwrites it,
        /// and each successful start advances it by one.
        /// </summary>
        int routeIndex = 0;
        [SerializeField] List<Route> routes;
        Route currentRoute;
        float horizontalSpeed;
        bool IsCover;
        bool IsCrouch;
        Outline[] outLines;

        [Header("........Canvas......")]
        [Space(2)]
        [SerializeField]
        Transform _Canvas;
        Transform mainPlayer;
        Transform targetPoint;
        float tempDistance;


        private void Awake()
        {
            agent = GetComponent<NavMeshAgent>();
            anim = GetComponent<Animator>();
            outLines = GetComponentsInChildren<Outline>();
            // Falls back to null when no routes are set, so an empty list is not indexed.
            targetPoint = routes.Count > 0 ? routes[routes.Count - 1].target : null;
            // Needs GameController.Instance and its mainPlayer to exist by the time Awake runs.
            mainPlayer = GameController.Instance.mainPlayer.transform;
        }

        private void OnEnable()
        {
            // Subscribed here and removed in OnDisable, so a disabled or destroyed NPC no longer
            // receives wave indexes from the static event.
            GameController.WaveIndex += NextWay;
        }

        private void OnDisable()
        {
            GameController.WaveIndex -= NextWay;
        }

        /// <summary>
        /// Destroys the Outline components gathered in Awake, skipping entries that are already
        /// gone.
        /// </summary>
        void DestroyOutLines()
        {
            for (int i = 0; i < outLines.Length; i++)
            {
                if (outLines[i] != null)
                {
                    Destroy(outLines[i]);
                }
            }
        }
        /// <summary>
        /// Jumps to the route for the given wave. Indexes past the list, and any wave after death,
        /// are ignored, so the NPC stays at its last stop.
        /// </summary>
        public void NextWay(int index)
        {
            routeIndex = index;
            NextWay();
        }
        /// <summary>
        /// With three routes, any index of 3 or more returns before currentRoute changes, so the
        /// NPC keeps its last stop.
        /// </summary>
        public void NextWay()
        {
            if (routeIndex >= routes.Count || Health <= 0)
                return;
            currentRoute = routes[routeIndex];
            StopCoroutine(Movement());
            StartCoroutine(Movement());
            // Advanced after starting, so a later parameterless call moves on to the following
            // route.
            routeIndex++;
        }

        IEnumerator Movement()
        {
            agent.isStopped = false;
            agent.SetDestination(currentRoute.target.position);
            // Leaves the agent time to compute its path before arrival is polled. While a path is
            // pending, remainingDistance can read near zero, which IsAgentReach would take as
            // arrival.
            yield return new WaitForSeconds(0.1f);
            SetMoveAnimation();
            yield return new WaitUntil(() => IsAgentReach());
            agent.isStopped = true;
            SetWaitAnimtion();
            StopCoroutine(Movement());

        }
        /// <summary>
        /// Polled every frame by Movement's WaitUntil. With a stoppingDistance of 0.5, arrival
        /// means less than 0.7 remaining. Every frame that is not an arrival also re-aims the
        /// canvas.
        /// </summary>
        bool IsAgentReach()
        {
            if (agent.remainingDistance < agent.stoppingDistance + 0.2f)
            {
                return true;
            }
            TurnCanvasToPlayer();
            return false;
        }

        void SetMoveAnimation()
        {
            IsCover = false;
            // Run maps to 2, while Walk and Crouch both map to 1. Crouch differs only through the
            // Crouch flag.
            horizontalSpeed = currentRoute.movementType == MovementType.Run ? 2 : 1;
            IsCrouch = currentRoute.movementType == MovementType.Crouch ? true : false;
            ApplyAnimation();
        }

        void SetWaitAnimtion()
        {
            horizontalSpeed = 0;
            // An Idle wait clears both Crouch and Cover, giving a standing pose.
            IsCrouch = currentRoute.waitType == WaitType.Crouch ? true : false;
            IsCover = currentRoute.waitType == WaitType.Cover ? true : false;
            ApplyAnimation();
        }

        void ApplyAnimation()
        {
            anim.SetFloat("Horizontal", horizontalSpeed);
            anim.SetBool("Crouch", IsCrouch);
            anim.SetBool("Cover", IsCover);
            // Speed is zero while waiting, so the stopped agent also has no speed.
            agent.speed = horizontalSpeed * moveSpeed;
        }

        public enum MovementType { Walk, Run, Crouch }

        public enum WaitType { Idle, Cover, Crouch }

        /// <summary>
        /// One stop of the NPC: where to go, how to move there and which pose to hold on arrival.
        /// </summary>
        [System.Serializable]
        public class Route
        {
            [SerializeField] string name;
            public Transform target;
            public MovementType movementType;
            public WaitType waitType;
        }

        /// <summary>
        /// The trigger and halt happen only on the hit that crosses zero, because later hits fail
        /// the positive check. Health may end up negative.
        /// </summary>
        public void TakeDamage(float damage)
        {
            if (this.Health > 0)
            {
                this.Health -= damage;
                if (this.Health <= 0)
                {
                    anim.SetTrigger("Die");
                    agent.isStopped = true;
                    agent.speed = 0;
                }
            }
        }

        /// <summary>
        /// _Canvas must be assigned, because only mainPlayer is checked for null.
        /// </summary>
        void TurnCanvasToPlayer()
        {
            if (mainPlayer != null)
            {
                _Canvas.transform.LookAt(mainPlayer);
            }
        }
    }
}
