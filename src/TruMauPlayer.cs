/*
 * Child trigger that copies its parent EnemyBasic's Damage at Start and takes that much from the
 * player on every entry, with no once-only guard.
 */
using UnityEngine;

public class TruMauPlayer : MonoBehaviour
{
    private float _dame;

    void Start()
    {
        _dame = this.transform.GetComponentInParent<EnemyBasic>().Damage;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(TagAndPrefaps.PlayerTag))
        {
            other.GetComponent<PlayerController>().XuLyMauPlayer(-_dame);         
        }
    }

}
