using UnityEngine;

public enum Surface { brick, metal, wood, water, glass, dirt }

/// <summary>
/// What a collider is made of, which picks the hit effect.
/// </summary>
public class SurfaceType : MonoBehaviour
{
    public Surface TypeOfSurface;
}
