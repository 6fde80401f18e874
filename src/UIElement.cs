/*
 * Declares an enum of hit-point display kinds and has no behaviour.
 */
using UnityEngine;

public class UIElement : MonoBehaviour
{
    public enum Type
    {
        PlayerHp,
        Minion1Hp,
        Minion2Hp,
        BossHps
    }
}
