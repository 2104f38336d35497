using UnityEngine;

/// <summary>
/// Destroys its object lifeline seconds after Start.
/// </summary>
public class DestroySelf : MonoBehaviour
{
    public float lifeline;

    void Start()
    {
        Destroy(gameObject, lifeline);
    }
}
