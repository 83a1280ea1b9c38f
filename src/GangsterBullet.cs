/*
 * Moves forward at speed units per second and destroys itself on its first trigger contact, except
 * with objects tagged NoHitMark or named AlertCollider.
 */
using UnityEngine;

public class GangsterBullet : MonoBehaviour {
    bool isHit = false;

    [SerializeField] float speed = 10f;
    // Update is called once per frame
    void Update() {
        if (isHit) {
            return;
        }
        transform.position += transform.forward * Time.deltaTime * speed;
    }

    void OnTriggerEnter(Collider col) {
        if (col.gameObject.CompareTag("NoHitMark") || col.gameObject.name == "AlertCollider") {
            return;
        }
        isHit = true;
        Destroy(gameObject);
    }
}
