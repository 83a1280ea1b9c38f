/*
 * Replaces this gangster with an enemy after a jump animation. Attack starts a coroutine that
 * waits a random zero-to-one second delay, sets the Jump animator flag and waits 1.25 seconds. It
 * then places the enemy at this transform, passes it waypoint data and deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GangsterAttack : MonoBehaviour {
    [SerializeField] GameObject enemy;
    [SerializeField] bool IsActive;
    [SerializeField] Transform waypoint;
    [SerializeField] int enemyIndex;

    private Animator anim;
    private UnityEngine.AI.NavMeshAgent agent;
    private Rigidbody rb;
    private bool IsIdle = true;

    // Start is called before the first frame update
    void Start() {
        anim = GetComponent<Animator>();
    }

    public void Attack() {
        // IsIdle is never reset, so only the first call starts the sequence.
        if (IsIdle) {
            IsIdle = false;
            StartCoroutine(InvokeJump());
        }
    }

    IEnumerator InvokeJump() {
        yield return new WaitForSeconds(Random.Range(0f, 1f));
        anim.SetBool("Jump", true);
        yield return new WaitForSeconds(1.25f);
        ReplaceEnemy();
    }

    void ReplaceEnemy() {
        GameObject tmpEnemy = null;
        if (IsActive) {
            tmpEnemy = enemy;
        } else {
            // When not active, a copy is made and kept inactive until it has been moved into
            // place.
            tmpEnemy = Instantiate(enemy, null);
            tmpEnemy.gameObject.SetActive(false);
        }
        tmpEnemy.transform.position = transform.position;
        tmpEnemy.transform.rotation = transform.rotation;
        tmpEnemy.gameObject.SetActive(true);
        TDKAI_Brain brain = tmpEnemy.GetComponent<TDKAI_Brain>();
        if (brain != null) {
            // enemyIndex must be a valid child index of waypoint.
            brain.waypoint = waypoint.GetChild(enemyIndex);
            brain.waypointParent = waypoint;
            brain.SetWaypointIndex(enemyIndex);
        }
        gameObject.SetActive(false);
    }
}
