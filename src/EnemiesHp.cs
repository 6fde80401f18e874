/*
 * Declares a TextMeshPro text reference and a private float hit-point field.
 */
using UnityEngine;
using TMPro;

public class EnemiesHp : MonoBehaviour
{
    private float enemiesHp;
    [SerializeField]
    private TextMeshProUGUI text;
}
