/*
 * Moves the player from the raw Horizontal and Vertical axes, feeds them to the animator and sets
 * a facing sprite toward a given point. Input is read in Update and applied as velocity in
 * FixedUpdate; StopCheckRef zeroes it. The player's position can be saved to and restored from
 * PlayerPrefs.
 */
using UnityEngine;

public class PlayerMoveScript : MonoBehaviour
{
    private Animator animator;
    
    private float horizontalIn;
    private float verticalIn;
    private bool stopCheck;
    float moveSpeed = 5;
    [SerializeField]
    Sprite[] directionSprites;
    SpriteRenderer spriteRenderer;
    Rigidbody2D rigidbody2D;
    
    void Start()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        stopCheck = false;
    }
    void FixedUpdate()
    {
        // Normalizing keeps diagonal speed at 5: input (1,1) becomes about (3.54, 3.54).
        rigidbody2D.velocity = new Vector2(horizontalIn, verticalIn).normalized * moveSpeed;
        
    }
    void Update()
    {
        if (stopCheck)
        {
            horizontalIn = 0;
            verticalIn = 0;
        }
        else
        {
            horizontalIn = Input.GetAxisRaw("Horizontal");
            verticalIn = Input.GetAxisRaw("Vertical");
        }
        
        animator.SetFloat("horizontal", horizontalIn);
        animator.SetFloat("vertical", verticalIn);
    }
    public void PositionSave()
    {
        PlayerPrefs.SetFloat("playerX", transform.position.x);
        PlayerPrefs.SetFloat("playerY", transform.position.y);
    }
    public void PositionLoad()
    {
        // Keys that were never saved read as 0, which places the player at the origin; z is set to
        // 0.
        transform.position = new Vector3(PlayerPrefs.GetFloat("playerX"), PlayerPrefs.GetFloat("playerY"));
    }
    public bool StopCheckRef
    {
        set
        {
            stopCheck = value;
        }
    }
    public Animator animatorRef
    {
        get 
        { 
            return animator; 
        }
    }
    /// <summary>
    /// The horizontal choice is made first and is overridden when the point lies more than a
    /// quarter of localScale.y below the player (sprite 0) or above it (sprite 2). Example: player
    /// at y 0 with scale 2 and a point at y -0.6 gives sprite 0.
    /// </summary>
    public void SpriteChange_Direction(float npcX,float npcY)
    {
        if(npcX< transform.position.x)
        {
            spriteRenderer.sprite = directionSprites[2];
        }
        else
        {
            spriteRenderer.sprite = directionSprites[1];
        }
        if (npcY < transform.position.y)
        {
            if(npcY < transform.position.y - (transform.localScale.y / 4))
            { 
                spriteRenderer.sprite = directionSprites[0];
            }
        }
        if (npcY > transform.position.y)
        {
            if(npcY > transform.position.y + (transform.localScale.y / 4))
            {
                spriteRenderer.sprite = directionSprites[2];
            }
            
        }
    }
    public void SpriteChange_Defalt()
    {
        spriteRenderer.sprite = directionSprites[0];
    }
}
