using UnityEngine;

/// <summary>
/// Holds the player's animation state: 0 idle, 1 run, 2 jump, 3 fall, 5 to 8 the attack combo,
/// 9 skill, 10 spell.
/// </summary>
public class PlayerAnimator : MonoBehaviour
{
    public int ani;
}
