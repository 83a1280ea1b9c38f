using UnityEngine;

/// <summary>
/// The player's camera rig, which looks over either shoulder.
/// </summary>
public class CameraRig : MonoBehaviour
{
    public enum Shoulder { Left, Right }
}
