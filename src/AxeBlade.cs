using UnityEngine;

public class AxeBlade : MonoBehaviour
{
    public AxeController m_AxeController;

    private Rigidbody rb;

    // Use this for initialization
    void Start ()
    {
        rb = GetComponent<Rigidbody>();
	}

    /// <summary>
    /// Wall and Trap collisions are forwarded from here, as ProxyOnCollisionEnter handles both.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {
        if(other.gameObject.tag == "Wall" || other.gameObject.tag == "Trap")
        {
            // The controller is moved under the blade first, because ProxyOnCollisionEnter uses
            // this transform as the effect position.
            m_AxeController.transform.parent = transform;
            m_AxeController.transform.localPosition = new Vector3(0f, -0.5f, -0.3f);
            m_AxeController.transform.rotation = Quaternion.Euler(15f, 0f, 0f);
            m_AxeController.ProxyOnCollisionEnter(other.collider.gameObject, transform);
            m_AxeController.GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<BoxCollider>().enabled = false;
        }

        
    }

    void OnTriggerEnter(Collider other)
    {
        m_AxeController.ProxyOnTriggerEnter(other.gameObject);
    }


    // Update is called once per frame
    void Update ()
    {
        if (!m_AxeController.hit)
        {
            // The blade is driven at the controller's moveSpeed until the hit, so the two stay
            // together.
            rb.velocity = Vector3.forward * m_AxeController.moveSpeed;
        }
    }
}
