using UnityEngine;
using UnityEngine.UI;

public class TextText : MonoBehaviour
{
	[SerializeField]
	private Text text;

	[SerializeField]
	private int tama = 100;

	// Start is called before the first frame update
	void Start()
    {
		if (text == null) { text = GetComponent<Text>(); }
    }

    // Update is called once per frame
    void Update()
    {
		// Shows the counter every frame. Pressing A lowers it by one with no lower bound.
		text.text = tama.ToString();

		if(Input.GetKeyDown(KeyCode.A)) { tama -= 1; }
    }
}
