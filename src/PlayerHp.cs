/*
 * Shows one heart per remaining hit point, from three down to one, and loads GameOver when hp is
 * outside 1 to 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerHp : MonoBehaviour
{
    public int hp = 3;
    [SerializeField]
    private GameObject[] hearts = new GameObject[3];

    private void Start()
    {
        hp = 3;
    }
    private void Update()
    {
        if(hp == 3)
        {
            hearts[0].SetActive(true);
            hearts[1].SetActive(true);
            hearts[2].SetActive(true);
        }
        else if(hp == 2)
        {
            hearts[0].SetActive(true);
            hearts[1].SetActive(true);
            hearts[2].SetActive(false);
        }else if(hp == 1)
        {
            hearts[0].SetActive(true);
            hearts[1].SetActive(false);
            hearts[2].SetActive(false);
        }
        else
        {
            // Any hp other than 1, 2 or 3 ends up here, including values above 3.
            SceneManager.LoadScene("GameOver");
        }
        
    }
}
