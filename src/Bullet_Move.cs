using UnityEngine;

/// <summary>
/// Moves an enemy bullet upward in world space each physics step and switches it off after lifeTime
/// so the pool can reuse it.
/// </summary>
public class Bullet_Move : MonoBehaviour
{
    public enum Type
    {
        none,
        rotateTowardsPlayer,
    }

    public Type type;
    private float timer;
    public float lifeTime = 2f;

    [SerializeField] 
    public enum BulletSprite
    {
        Sprite1,
        Sprite2,
        Sprite3,
    }
    public GameObject Player;

    [Header("Movement")]
    [SerializeField]
    private float moveSpeed;
    [SerializeField]
    private bool rotationSpeed;

    private void OnEnable()
    {
        // The timer is reset on every enable because pooled bullets are reused instead of
        // destroyed.
        timer = 0;
        if(type == Type.rotateTowardsPlayer) {
            transform.up = Player.transform.position - transform.position;
        }
    }

    //Movement
    private void FixedUpdate()
    {
        // Dividing by 100 makes moveSpeed units per hundred physics steps, so 50 gives 0.5 units
        // per step.
        transform.Translate(transform.up * moveSpeed / 100,Space.World);
    }

    //Timer
    private void Update()
    {
        timer += Time.deltaTime;
        // A lifeTime of 2 with 60 frames per second deactivates the bullet after about 120 frames.
        if (timer >= lifeTime)
        {
            gameObject.SetActive(false);
        }
    }

    //Check of control met Collider
    public bool canCollide;

    // Controleer of er is gebotst met Collider
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Controleer of bullets botsen met Areas (borders) en of canCollide bool op true staat.
        if (collision.gameObject.CompareTag("Borders") && canCollide)
        {
            // Deactiveer het game object.
            gameObject.SetActive(false);

        }
             
        
    }
}
