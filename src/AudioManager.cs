/*
 * Plays sound clips on request; both methods share AudioSource2, so a new sound cuts off whichever
 * clip it was playing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioClip shieldbreak;
    public AudioClip bulletHit;
    public AudioSource AudioSource;
    public AudioSource AudioSource2;

    public void Shieldbreak()
    {
        AudioSource2.clip = shieldbreak;
        AudioSource2.Play();
    }

    public void BulletHit()
    {
        AudioSource2.clip = bulletHit;
        AudioSource2.Play();
    }
}
