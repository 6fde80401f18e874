/*
 * Sets the world rotation to identity every frame, cancelling any parent rotation.
 */
using UnityEngine;

public class TurretScript : MonoBehaviour
{
    void Update()
    {
        transform.rotation = Quaternion.Euler(0,0,0);
    }
}
