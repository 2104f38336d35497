/*
 * Spawns active copies of a hidden template at this object's position, first after interval plus
 * delay and then once per interval, each given a DestroySelf with lifeline 10.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetEmitter : MonoBehaviour
{
    public GameObject m_Target;
    public float m_DelayTime = 0.0f;
    public float m_IntervalTime = 5.0f;
    // Start is called before the first frame update
    private void Start()
    {
        // Hides the template; clones inherit this, hence the SetActive(true) on each copy.
        m_Target.SetActive(false);
        StartCoroutine(FirstEmit());
    }

    void CreateTarget()
    {
        GameObject obj = Instantiate(m_Target,transform.position,Quaternion.identity);
        obj.SetActive(true);
        var target = obj.AddComponent<DestroySelf>();
        target.lifeline = 10.0f;
    }

    IEnumerator FirstEmit()
    {
        yield return new WaitForSeconds(m_IntervalTime + m_DelayTime);
        CreateTarget();
        StartCoroutine(Emit());
    }

    IEnumerator Emit()
    {
        yield return new WaitForSeconds(m_IntervalTime);
        CreateTarget();
        // Starts a new Emit coroutine each cycle, so spawning repeats indefinitely.
        StartCoroutine(Emit());
    }
}
