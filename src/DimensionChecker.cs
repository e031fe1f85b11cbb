using UnityEngine;

public class DimensionChecker : MonoBehaviour
{
	private GameObject systemManager;
	private DimensionManagement dimensionManagement;
	private Collider2D mycollider;

	private int myDimensionNum;
    
	// Start is called before the first frame update
    void Start()
    {
        systemManager = GameObject.Find("SystemManager");
        dimensionManagement = systemManager.GetComponent<DimensionManagement>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }


	/// <summary>
	/// True only when the global current dimension equals this object's dimension number.
	/// </summary>
	public bool NowDimensionCheck()
	{
		return (dimensionManagement.nowDimensionRef == myDimensionNum);
	}
}
