using UnityEngine;

/// <summary>
/// An enemy: its "Hurt" child (TruMauPlayer) costs the player Damage on contact; it dies at 0 HP.
/// </summary>
public class EnemyBasic : ItemBase
{
    public float Damage = 10;

    public override void XuLyHp(float Dame)
    {
        if (Hp <= 0)
        {
            return;
        }
        base.XuLyHp(Dame);
        if (Hp <= 0)
        {
            Die();
        }
    }

    protected virtual void Die()
    {
        if (GameData.Instance.enemy.IsSpawned(transform))
        {
            GameData.Instance.enemy.Despawn(transform);
        }
        else
        {
            gameObject.SetActive(false);
        }
        CreatDataJson.SaveAchievement.KillEnemy += 1;
        CreatDataJson.SaveSetAchievement();
    }
}
