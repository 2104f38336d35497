using UnityEngine;

/// <summary>
/// The boss's health, and what each axe hit takes from it, both set on the boss in its scene.
/// AxeController lowers the health.
/// </summary>
public class BossScript : MonoBehaviour
{
    public float health;
    public float damage;
}
