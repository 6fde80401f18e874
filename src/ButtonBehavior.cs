using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Looks up the Button on the same object when it starts.
/// </summary>
public class ButtonBehavior : MonoBehaviour
{
    private Button button;
    
    // Start is called before the first frame update
    void Start()
    {
        button = GetComponent<Button>();
    }
}
