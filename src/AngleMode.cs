/*
 * Steps through five serialized objects one at a time. Awake shows only the first, each press
 * handler hides the current object and shows the next, and the last handler loads a scene. Each
 * handler toggles only its own pair, so the handlers assume they are called in this order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class AngleMode : MonoBehaviour
{
    [SerializeField]
    private GameObject A;
    [SerializeField]
    private GameObject N;
    [SerializeField]
    private GameObject G;
    [SerializeField]
    private GameObject L;
    [SerializeField]
    private GameObject E;
    private Camera twodCam;
    private Camera threedCam;

    private void Awake()
    {
        A.SetActive(true);
        N.SetActive(false);
        G.SetActive(false);
        L.SetActive(false);
        E.SetActive(false);
    }

    public void aPressed()
    {
        A.SetActive(false);
        N.SetActive(true);
    }

    public void nPressed()
    {
        N.SetActive(false);
        G.SetActive(true);
    }

    public void gPressed()
    {
        G.SetActive(false);
        L.SetActive(true);
    }

    public void lPressed()
    {
        L.SetActive(false);
        E.SetActive(true);
    }

    /// <summary>
    /// Loads AngledScene by name, which must be in the build settings.
    /// </summary>
    public void ePressed()
    {
        SceneManager.LoadScene("AngledScene");
    }
}
