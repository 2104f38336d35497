/*
 * Spawns an axe on each left click while UIGamePlay reports no axeOver, lose or win state. It
 * records the throw through Axed and hands the spawn point to the new AxeController, which pins
 * the axe there on impact.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

    public GameObject axe;
    public GameObject[] m_AxeArray;

    public float axeOffset = 0.6f;

    private LevelData m_levelData;

    private UIGamePlay m_UIGamePlay;

    void Start()
    {
        GameObject uiGamePlayObj = Instantiate(Resources.Load("Prefabs/UI/UIGamePlay")) as GameObject;
        m_UIGamePlay = uiGamePlayObj.GetComponent<UIGamePlay>();
    }

    void Update () 
	{
		if(Input.GetMouseButtonDown(0) && !m_UIGamePlay.axeOver &&
           !m_UIGamePlay.lose && !m_UIGamePlay.win)
        {
            m_UIGamePlay.Axed();

            Vector3 inputPos = Input.mousePosition;
            // ScreenToWorldPoint needs a depth; z = 1 puts the point one unit in front of the main
            // camera.
            inputPos.z = 1f;

            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(inputPos);

            // Lowered by axeOffset: a click at world y 2 spawns at y 1.4 with the default 0.6.
            worldPoint = new Vector3(worldPoint.x, worldPoint.y - axeOffset, worldPoint.z);
            AxeController currentAxeControl = Instantiate(m_AxeArray[1], worldPoint, Quaternion.identity).GetComponentInChildren<AxeController>();
            currentAxeControl.clickPosition = worldPoint;

            Debug.Log(currentAxeControl.transform.localScale.ToString());

        }
    }


}
