using UnityEngine;

public class MasterScene : MonoBehaviour
{
	private AroundNpcDetection aroundNpcDetection;
	private SavingSystem savingSystem;
	private FlgManagement flgManagement;
	private InputManager inputManager;

    // Start is called before the first frame update
    void Start()
    {
		// All four components are looked up on this same GameObject, and any that is missing stays
		// null.
		aroundNpcDetection = GetComponent<AroundNpcDetection>();
		savingSystem = GetComponent<SavingSystem>();
		flgManagement = GetComponent<FlgManagement>();
		inputManager = GetComponent<InputManager>();

	}

    // Update is called once per frame
    void Update()
    {
        
    }
}
