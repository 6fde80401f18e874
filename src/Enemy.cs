using UnityEngine;

/// <summary>
/// Loses one hp per player bullet; a shielded enemy with dies set to false moves the level on and
/// spawns its shieldless form when emptied.
/// </summary>
public class Enemy : MonoBehaviour
{
    [SerializeField]
    private bool dies = true;
    public float hp;
    public AudioManager audioManager;

    private void Start()
    {
        audioManager = FindFirstObjectByType<AudioManager>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("PlayerBullet"))
        {
            audioManager.BulletHit();
            
            // The bullet is deactivated, not destroyed, so a pooled bullet returns to its pool.
            collision.gameObject.SetActive(false);
            hp--;
            if (hp <= 0 && dies == true)
            {
                Destroy(gameObject);
            }
            else if(hp <= 0 && dies == false)
            {
                // Destroy waits for the end of the frame, so another bullet in this step only
                // destroys it again instead of breaking the shield twice.
                dies = true;

                // Progress runs before the shieldless boss is spawned, so the next stage's enemies
                // appear first.
                FindObjectOfType<LevelManager>().Progress();

                // The shieldless form is placed under this object's parent, so the enemy must have
                // a parent.
                GetComponent<ShieldBreak>().SpawnShieldless(gameObject.transform.parent.gameObject);
                Destroy(gameObject);
            }
        }
    }
}
