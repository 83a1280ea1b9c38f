using UnityEngine;

/// <summary>
/// The player's animation state, which input and cover read and write.
/// </summary>
public class AnimStates : MonoBehaviour
{
    public bool InCover;
    public bool Sprint;
    /// <summary>
    /// Forward speed from -1 to 1; negative moves backward.
    /// </summary>
    public float Speed;
    public bool Aiming;
    Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Plays the pick-up animation.
    /// </summary>
    public void Pick()
    {
        anim.SetTrigger("Pick");
    }
}
