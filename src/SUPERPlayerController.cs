/*
 * Moves the player from raw input, fires automatically from a bullet pool and counts hits. Start
 * fills the pool and starts a coroutine that takes three pooled bullets every cooldown seconds.
 * Update moves the player, passes horizontal input to the Animator and enables nearby colliders.
 * Each enemy-bullet hit lowers hp and copies it into PlayerHp, which draws the hearts and ends the
 * game at 0; touching an enemy ends the game at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class SUPERPlayerController : MonoBehaviour
{
    //BulletPool

    [Header("Pool Settings")]
    public GameObject bulletPrefab;
    public int initialSize = 20;

    [Header("Spawner Settings")]
    public float cooldown;
    public int bulletCount = 10;

    private List<GameObject> pool = new List<GameObject>();

    //Movement
    [Header("Movement")]
    [SerializeField]
    private float moveSpeed;
    [SerializeField]
    private float tiltAngle;
    private Vector3 direction;

    //Gun
    [Header("Gun")]
    public GameObject bullet;
    public GameObject gun;
    public GameObject gun1;

    //Collider
    [Header("ColliderInRange")]
    [SerializeField]
    private float colliderActivationRange;

    [SerializeField]
    private PlayerHp playerHp;
    public static SUPERPlayerController Instance;

    public int hp = 3;

    private void Start()
    {
        Instance = this;
        CreatePool(initialSize);
        // Cooldown is passed by value, so changing the field after Start does not change the fire
        // rate.
        StartCoroutine(PlayerShoot(cooldown));
        hp = 3;
    }

    private void Update()
    {
        //Movement
        direction.x = Input.GetAxisRaw("Horizontal");
        direction.y = Input.GetAxisRaw("Vertical");

        // The Animator is looked up every frame and must be on this object, or SetFloat is called
        // on null.
        GetComponent<Animator>().SetFloat("Horizontal", direction.x);

        transform.position += direction * Time.deltaTime * moveSpeed;


        //Collider
        // Physics queries skip disabled colliders, so all colliders are looked up and those whose
        // centre lies within colliderActivationRange are kept.
        Collider2D[] collidersInRange = System.Array.FindAll(FindObjectsOfType<Collider2D>(),
            c => Vector3.Distance(c.transform.position, transform.position) <= colliderActivationRange);

        foreach (Collider2D collider in collidersInRange)
        {
            collider.enabled = true;
        }
    }

    private void CreatePool(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject bullet = Instantiate(bulletPrefab);
            bullet.SetActive(false);
            pool.Add(bullet);
        }
    }

    /// <summary>
    /// Uses the same first-free scan as BulletPool. With all bullets busy, one volley of three
    /// shots grows the pool by three.
    /// </summary>
    private GameObject GetBullet(Vector3 position, Quaternion rotation)
    {
        foreach (var bullet in pool)
        {
            if (!bullet.activeInHierarchy)
            {
                bullet.transform.SetPositionAndRotation(position, rotation);
                bullet.SetActive(true);
                return bullet;
            }
        }

        GameObject newBullet = Instantiate(bulletPrefab);
        newBullet.transform.SetPositionAndRotation(position, rotation);
        newBullet.SetActive(true);
        pool.Add(newBullet);
        return newBullet;
    }

    IEnumerator PlayerShoot(float cooldown)
    {
        while (true)
        {
            // All three shots take the player's rotation, so they fire in parallel from the body
            // and both guns.
            GetBullet(transform.position, transform.rotation);
            GetBullet(gun.transform.position, transform.rotation);
            GetBullet(gun1.transform.position, transform.rotation);
            yield return new WaitForSeconds(cooldown);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("EnemyBullet"))
        {
            // Hp can drop below 0, and PlayerHp treats any value under 1 as game over.
            // LevelManager sets this hp and PlayerHp.hp back to 3 together on each level change.
            hp -= 1;
            playerHp.hp = hp;
        }
        if (collision.gameObject.CompareTag("Enemy"))
        {
            SceneManager.LoadScene("GameOver");
        }
    }
}
