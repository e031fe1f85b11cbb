using UnityEngine;

public class MoveAnimManagement : MonoBehaviour
{
	private PlayerMoveScript playerMoveScript;
	private Animator animator;
	private int lastDirection;//進行方向１

	// Start is called before the first frame update
	void Start()
    {
		// Both components are expected on this GameObject, not on a child.
		playerMoveScript = GetComponent<PlayerMoveScript>();
		animator = GetComponent<Animator>();
		
	}

    // Update is called once per frame
    void Update()
    {
		
    }
}
