/*
 * Moves the player from raw input each frame. While Space is held, it fires from two guns and from
 * laser mounts, each on its own cooldown timer. The timers keep counting while Space is up, so the
 * first shot after a pause fires at once. It also enables every 2D collider whose centre lies
 * within colliderActivationRange.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    //Movement
    [Header("Movement")] 
    [SerializeField]
    private float moveSpeed;
    [SerializeField]
    private float tiltAngle;
    private Vector3 direction;

    //Gun
    [Header("Gun")] 
    [SerializeField]
    private bool guns;
    public GameObject bullet;
    public GameObject gun;
    public GameObject gun1;

    //Laser
    [Header("Laser")]
    [SerializeField]
    private int lasersEnabled = 2;
    public GameObject laserBullet;
    public GameObject[] lasers;

    //Cooldown
    [Header("Gun Cooldown")]
    [SerializeField]
    private float gunCooldown;
    private float gunCooldownTimer;

    [Header("Laser Cooldown")]
    [SerializeField]
    private float laserCooldown;
    private float laserCooldownTimer;

    //Collider
    [Header("ColliderInRange")]
    [SerializeField]
    private float colliderActivationRange;

    private void Update()
    {
        //Movement
        direction.x = Input.GetAxisRaw("Horizontal");
        direction.y = Input.GetAxisRaw("Vertical");

        // Direction is not normalised, so with both axes at 1 the diagonal speed is about 1.41
        // times moveSpeed.
        transform.position += direction * Time.deltaTime * moveSpeed;

        gunCooldownTimer += Time.deltaTime;
        laserCooldownTimer += Time.deltaTime;

        //Gun update
        if (guns == true)
        {
            gun.SetActive(true);
            gun1.SetActive(true);

        }
        else if (guns == false)
        {
            gun.SetActive(false);
            gun1.SetActive(false);
        }

        //Shoot
        if (Input.GetKey(KeyCode.Space))
        {
            // This timer resets only when guns is true and bullets are fired, so with guns off it
            // keeps growing.
            if (gunCooldownTimer >= gunCooldown)
            {
                if (guns == true)
                {
                    Instantiate(bullet, gun.transform.position, Quaternion.identity);
                    Instantiate(bullet, gun1.transform.position, Quaternion.identity);
                    gunCooldownTimer = 0f;
                }
            }
            if (laserCooldownTimer >= laserCooldown)
            {
                // Only the values 2 and 4 fire; any other value fires nothing but still resets the
                // laser timer. The value 4 needs lasers to hold at least four entries.
                if(lasersEnabled == 2)
                {
                    for(int i = 0; i < 2; i++)
                    {
                        Instantiate(laserBullet, lasers[i].transform.position, Quaternion.identity);
                    }
                }else if(lasersEnabled == 4)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        Instantiate(laserBullet, lasers[i].transform.position, Quaternion.identity);
                    }
                }
                laserCooldownTimer = 0f;
            }
        }
        // Physics queries skip disabled colliders, so all colliders are looked up and those whose
        // centre lies within colliderActivationRange are kept.
        Collider2D[] collidersInRange = System.Array.FindAll(FindObjectsOfType<Collider2D>(),
            c => Vector3.Distance(c.transform.position, transform.position) <= colliderActivationRange);

        // Colliders are only enabled here and never disabled, so a collider stays on after the
        // player moves away.
        foreach (Collider2D collider in collidersInRange)
        {
            collider.enabled = true;
        }
    }
}
