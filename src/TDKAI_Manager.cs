/*
 * Removes a temporary AI and its Tracker after its Health reports death. With a PhotonView, only
 * the owner destroys both across the network; without one, both are destroyed locally.
 */
using UnityEngine;

public class TDKAI_Manager : MonoBehaviour
{
    public bool TemporaryAI;
    Health health;
    public GameObject Tracker;
    public float VisibleDistance = 250.0f;
    void Start()
    {
        health = GetComponent<Health>();
    }
    void Update()
    {
        if(TemporaryAI)
        if (health.alive)
        {
            // While dead, each frame schedules another call ten seconds out. Becoming alive again
            // cancels all pending calls.
            CancelInvoke("DestroyAI");
        }
        else 
        {
            Invoke("DestroyAI", 10.0f);
        }
    }
    void DestroyOffline()
    {
        Destroy(Tracker);
        Destroy(gameObject);
    }
    void DestroyOnline()
    {
        PhotonNetwork.Destroy(Tracker);
        PhotonNetwork.Destroy(gameObject);
    }
   public void DestroyAI()
    {
        if (GetComponent<PhotonView>())
        {
            if (GetComponent<PhotonView>().isMine)
            {
                DestroyOnline();
            }
        }         
        else
        {
            DestroyOffline();
        }
    }
} 
