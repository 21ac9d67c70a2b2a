/*
 * Component carrying one colour, yellow by default, that the Inspector can change.
 */
using UnityEngine;

public class GimozColider : MonoBehaviour
{
    public Color Color = Color.yellow;
}
