using UnityEngine;

/// <summary>
/// Moves its object to and fro between where it starts and that point plus offset. AxeController
/// removes it from a hit target unless dontDestroy is set.
/// </summary>
public class MovementScript : MonoBehaviour
{
    public bool dontDestroy;
    public Vector3 offset = new Vector3(2f, 0f, 0f);
    public float speed = 1f;

    private Vector3 m_StartPosition;
    private float m_Time;

    void Start()
    {
        m_StartPosition = transform.position;
    }

    void Update()
    {
        m_Time += Time.deltaTime * speed;
        transform.position = m_StartPosition + offset * Mathf.PingPong(m_Time, 1f);
    }
}
