using UnityEngine;

/// <summary>
/// A mini boss that sleeps until PauseCameraControll wakes it: asleep it neither hurts (its Hurt
/// child is off) nor can be hurt.
/// </summary>
public class EMiniBossController : EnemyBasic
{
    public GameObject Hurt;
    private bool _active;

    public bool Active
    {
        get { return _active; }
        set
        {
            _active = value;
            Hurt.SetActive(value);
        }
    }

    void OnEnable()
    {
        RestoreHp();
        Active = false;
    }

    public override void XuLyHp(float Dame)
    {
        if (!Active)
        {
            return;
        }
        base.XuLyHp(Dame);
    }

    protected override void Die()
    {
        base.Die();
        CreatDataJson.SaveAchievement.KillBoss += 1;
        CreatDataJson.SaveSetAchievement();
    }
}
