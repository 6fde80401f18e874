/*
 * Spawns pooled bullets from this object's position on a fixed cooldown, in one of three patterns
 * chosen by type. Awake fills the pool with inactive bullets, and Start runs an endless coroutine
 * that fires one pattern and then waits cooldown seconds. Each shot reuses the first inactive
 * pooled bullet or adds a new one, and bullets return to the pool by being deactivated, as
 * Bullet_Move does. The pool never shrinks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletPool : MonoBehaviour
{
    public static BulletPool Instance;

    [Header("Pool Settings")]
    public GameObject bulletPrefab; 
    public int initialSize = 20;

    [Header("Spawner Settings")]
    public float cooldown = 1f;
    public int bulletCount = 10;
    public float rotationSpeed = 30f;

    public BulletType type;

    [Header("Constant Rotation")]
    public bool shouldRotate;
    public float degrees;

    private List<GameObject> pool = new List<GameObject>();
    private float spiralAngle = 0;

    public enum BulletType { Default, Radial, Spiral}

    void Awake()
    {
        // Each pool that wakes overwrites Instance, so with several spawners it points at the last
        // one.
        Instance = this;
        CreatePool(initialSize);
    }

    void Start()
    {
        StartCoroutine(SpawnLoop());
    }

    void Update()
    {
        if (shouldRotate)
        {
            // Only Default shots use this rotation, because Radial and Spiral set absolute Z
            // angles.
            transform.Rotate(new Vector3(0, 0, degrees * Time.deltaTime));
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
    /// Scans for the first inactive bullet. When all are busy, it instantiates and appends a new
    /// one, so 20 active bullets grow the pool to 21.
    /// </summary>
    private GameObject GetBullet(Vector3 position, Quaternion rotation)
    {
        foreach (var bullet in pool)
        {
            if(!bullet.activeInHierarchy)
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

    private IEnumerator SpawnLoop()
    {
        while (true)
        {
            switch (type)
            {
                case BulletType.Default:
                    SpawnDefault();
                    break;
                case BulletType.Radial:
                    SpawnRadial();
                    break;
                case BulletType.Spiral:
                    SpawnSpiral();
                    break;
            }

            yield return new WaitForSeconds(cooldown);
        }
    }

    void SpawnDefault()
    {
        GetBullet(transform.position, transform.rotation);
    }

    void SpawnRadial()
    {
        // Spreads the bullets evenly over a full circle. With bulletCount 10, angleStep is 36, so
        // the shots go at 0, 36 … 324 degrees. With bulletCount 0 the step is infinite, but the
        // loop never runs.
        float angleStep = 360f / bulletCount;

        for (int i = 0; i < bulletCount; i++)
        {
            float angle = angleStep * i;
            Quaternion rotation = Quaternion.Euler(0, 0, angle);
            GetBullet(transform.position, rotation);
        }
    }

    void SpawnSpiral()
    {
        float angleStep = 360f / bulletCount;

        for ( int i = 0;i < bulletCount;i++)
        {
            float angle = spiralAngle + angleStep *i ;
            Quaternion rotation = Quaternion.Euler(0, 0, angle);
            GetBullet(transform.position, rotation);
        }
        // The pattern turns by rotationSpeed degrees per second of spawning. With 30 and a
        // cooldown of 1, each volley is offset 30 degrees from the previous one.
        spiralAngle += rotationSpeed * cooldown;
    }
}
