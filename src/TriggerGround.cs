/*
 * Handles a pooled falling obstacle that breaks once: touching ground spawns the Davo effect and
 * returns it to the obstacle pool, touching the player first deals Dame damage, and taking damage
 * through XuLyHp spawns Da_no instead. The hit flag, cleared on each enable, keeps a second
 * contact from spawning or despawning it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TriggerGround : ItemBase
{
    private bool hit;
    public float Dame;
    private void OnEnable()
    {
        hit = false;
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(TagAndPrefaps.GroundTag) && hit == false)
        {
            hit = true;
            GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Davo, transform.position, transform.rotation);
            GameData.Instance.obstacles.Despawn(transform);
        }
        else if (other.CompareTag(TagAndPrefaps.PlayerTag) && hit == false)
        {
            hit = true;
            // Dame is negated here; TruMauPlayer passes its damage to XuLyMauPlayer the same way.
            other.GetComponent<PlayerController>().XuLyMauPlayer(-Dame);
            GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Davo, transform.position, transform.rotation);
            GameData.Instance.obstacles.Despawn(transform);
        }
    }

    public override void XuLyHp(float Dame)
    {
        if (hit)
        {
            return;
        }

        hit = true;
        base.XuLyHp(Dame);
        GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Da_no, transform.position, transform.rotation);
        GameData.Instance.obstacles.Despawn(transform);
    }
}
