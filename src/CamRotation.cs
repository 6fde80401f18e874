/*
 * Orbits this object around point's position about world Y at 60 degrees per second.
 */
using UnityEngine;

public class CamRotation : MonoBehaviour
{
    [SerializeField]
    private GameObject point;
    private void FixedUpdate()
    {
        transform.RotateAround(point.transform.position, Vector3.up, 60 * Time.deltaTime);
    }
}
