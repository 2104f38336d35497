using UnityEngine;

/// <summary>
/// Swings back and forth around z between the begin and end angles.
/// </summary>
public class PendulumRotate : MonoBehaviour
{

    public float m_BeginAngleZ;
    private float minAngleZ;
    private float maxAngleZ;

    public float m_Speed = 5f;
    public float m_EndAngleZ = 180f;

    private float m_direction = -1f;


    // Use this for initialization
    void Start()
    {
        transform.rotation = Quaternion.Euler(0f, 0f, m_BeginAngleZ);

        // It starts moving toward the end angle. minAngleZ and maxAngleZ are ordered whichever way
        // round the two angles are given.
        m_direction = 1f;
        minAngleZ = m_BeginAngleZ;
        maxAngleZ = m_EndAngleZ;
        if (m_BeginAngleZ > m_EndAngleZ)
        {
            m_direction = -1f;
            minAngleZ = m_EndAngleZ;
            maxAngleZ = m_BeginAngleZ;
        }
    }

    // Update is called once per frame
    void Update()
    {
        float rotAngle = m_direction * (m_Speed * Time.deltaTime);
        transform.Rotate(Vector3.forward * rotAngle);

        float currentAngle = transform.rotation.eulerAngles.z;

        // eulerAngles.z is in 0..360. It is mapped to the 360 degrees around the middle of the
        // swing so negative limits work: with limits -30 and 30, 350 becomes -10, and with limits 0
        // and 180, 181 stays 181.
        if (currentAngle > (minAngleZ + maxAngleZ) / 2f + 180f)
        {
            currentAngle -= 360f;
        }

        // The swing can pass a limit by up to one frame's step before reversing. At speed 5 and
        // 0.02 s per frame, that is 0.1 degrees.
        if (currentAngle <= minAngleZ)
        {
            m_direction = 1f;
        }
        else if (currentAngle >= maxAngleZ)
        {
            m_direction = -1f;
        }
    }
}
