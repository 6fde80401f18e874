using UnityEngine;

/// <summary>
/// Empty behaviour; the player logic in use lives in SUPERPlayerController.
/// </summary>
public class AwesomePlayerController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
