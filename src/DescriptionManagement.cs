/*
 * Holds one description's id, text and existence pattern, and ties its exist flag to whether the
 * GameObject is active. Touching it opens the text in the menu window and hides it.
 */
using UnityEngine;

public class DescriptionManagement : MonoBehaviour
{
	private MenuWindowManager menuWindowManager;

	private int myid;

	private string useDescription;

	private bool exist;

	private string existFlgPattern;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		
    }

	/// <summary>
	/// A lost flag of 0 means hidden and any other value means shown, and the state is applied
	/// through existRef so the object's active state follows.
	/// </summary>
	public void initialDateIn(int id, int lostFlg,string text, string existDate)
	{
		myid = id;
		useDescription = text;
		existFlgPattern = existDate;
		if(lostFlg == 0)
		{
			existRef = false;
		}
		else
		{
			existRef = true; 
		}
	}

	public bool existRef
	{
		get	{return exist;}
		// Setting the value also activates or deactivates the GameObject, so reading existRef
		// matches what is visible.
		set
		{
			exist = value;
			if(exist) { gameObject.SetActive(true); }
			else { gameObject.SetActive(false); }
		}
	}

	public int idRef { get { return myid; } }

	public string existFlgPatternRef { get { return existFlgPattern; } }

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			menuWindowManager.descriptionIn(useDescription,0);
		}
		// Any collider hides the description, but only the Player tag opens the text.
		existRef = false;
	}

	/// <summary>
	/// This must run before any trigger contact so that menuWindowManager is set.
	/// </summary>
	public void DescriptionPartSetUp()
	{
		menuWindowManager = GameObject.Find("SystemManager").GetComponent<MenuWindowManager>();
	}
}
