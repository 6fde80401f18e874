/*
 * Plays the shield-break sound and spawns shieldlessBoss as a child of the given object, as Enemy
 * does when a shielded enemy's hp runs out.
 */
using UnityEngine;

public class ShieldBreak : MonoBehaviour
{
    [SerializeField]
    private GameObject shieldlessBoss;
    public AudioManager AudioManager;
    void Start()
    {
        this.AudioManager = FindFirstObjectByType<AudioManager>();
    }

    public void SpawnShieldless(GameObject cart)
    {
        this.AudioManager.Shieldbreak();
        Instantiate(shieldlessBoss, cart.transform);
    }
}
