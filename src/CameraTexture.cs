/*
 * Switches the camera's image effects to match the current dimension, read from
 * DimensionManagement, which calls colorChange after each dimension change or load. Awake starts
 * with all three effects off.
 */
using UnityEngine;

public class CameraTexture : MonoBehaviour {

    [SerializeField]
    UnityStandardAssets.ImageEffects.ColorCorrectionCurves color_Dream;

    [SerializeField]
    UnityStandardAssets.ImageEffects.ColorCorrectionCurves color_Digital;

    [SerializeField]
    UnityStandardAssets.ImageEffects.NoiseAndGrain noiseAndGrain;

    GameObject systemManager;
    DimensionManagement dimensionManagement;
    
    // Use this for initialization
    void Awake () {
        color_Dream.enabled = false;
        color_Digital.enabled = false;
        noiseAndGrain.enabled = false;
        // Needs a scene object named SystemManager carrying DimensionManagement; if Find returns
        // null, the GetComponent call throws.
        systemManager = GameObject.Find("SystemManager");
        dimensionManagement = systemManager.GetComponent<DimensionManagement>();
    }
	
    void Start()
    {

    }
	// Update is called once per frame
	void Update () {
		
	}

    public void colorChange()
    {
        // Dimension 0 disables every effect, 1 enables only the dream curves, and 2 enables the
        // digital curves plus noise; any other value leaves the effects as they are.
        switch (dimensionManagement.nowDimensionRef)
        {
            case 0:
                color_Dream.enabled = false;
                color_Digital.enabled = false;
                noiseAndGrain.enabled = false;
                break;

            case 1:
                color_Dream.enabled = true;
                color_Digital.enabled = false;
                noiseAndGrain.enabled = false;
                break;

            case 2:
                color_Dream.enabled = false;
                color_Digital.enabled = true;
                noiseAndGrain.enabled = true;
                break;
        }
    }
}
