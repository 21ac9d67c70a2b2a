using System;
using UnityEngine;

/// <summary>
/// The player's HP, attacks, skill, spells and potions. Its stats come from
/// CreatDataJson.ListDataPlayer[id].
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController Ins;
    public int id;
    public PlayerMovement PlayerMovement;
    public PlayerAnimator PlayerAnimator;
    public GameObject[] Sword;
    public GameObject[] ParticleSword;
    public GameObject[] RankMesh;
    public Material OutlineObj;
    public bool ComboBool;
    public float MaxHp;
    public Action<float> OnHPChanged;
    public float AttackRangeX = 2.5f;
    public float AttackRangeY = 2f;
    private float _hp;
    // The attack step that ComboBool was set for; a new step needs a new press.
    private int _comboStep;

    void Awake()
    {
        Ins = this;
    }

    void Update()
    {
        if (!PlayerMovement.Btn_Attack_bool || PlayerAnimator.ani != _comboStep)
        {
            ComboBool = false;
            _comboStep = PlayerAnimator.ani;
        }
    }

    public void ResetPlayer()
    {
        MaxHp = CreatDataJson.ListDataPlayer[id].Hp;
        _hp = MaxHp;
        ComboBool = false;
        PlayerAnimator.ani = 0;
        PlayerMovement.ResetMovement();
        OnHPChanged?.Invoke(_hp);
    }

    /// <summary>
    /// HP moves by delta within 0..MaxHp; at 0 the level is lost, once.
    /// </summary>
    public void XuLyMauPlayer(float delta)
    {
        if (GameData.Instance.IsLose || GameData.Instance.IsWin)
        {
            return;
        }
        _hp += delta;
        if (_hp > MaxHp)
        {
            _hp = MaxHp;
        }
        if (_hp < 0)
        {
            _hp = 0;
        }
        OnHPChanged?.Invoke(_hp);
        if (_hp <= 0)
        {
            GameData.Instance.IsLose = true;
            PlayerMovement.Button_Left_Up();
            PlayerMovement.Button_Right_Up();
            GameData.Instance.ShowLose();
        }
    }

    public void Continue()
    {
        GameData.Instance.IsLose = false;
        _hp = MaxHp;
        ComboBool = false;
        PlayerMovement.ResetMovement();
        OnHPChanged?.Invoke(_hp);
    }

    /// <summary>
    /// Every enemy or obstacle of the level within reach in front of the player takes the damage,
    /// with the Hit effect on it.
    /// </summary>
    public void Attack_1(float damage)
    {
        var pos = transform.position;
        foreach (var target in GameData.Instance.CreatDataMission.GetComponentsInChildren<ItemBase>())
        {
            if (!target.gameObject.activeInHierarchy || !(target is EnemyBasic || target is TriggerGround))
            {
                continue;
            }
            var targetPos = target.transform.position;
            var ahead = PlayerMovement.PlayerLookRight ? targetPos.x - pos.x : pos.x - targetPos.x;
            var dy = targetPos.y - pos.y;
            if (ahead < 0 || ahead > AttackRangeX || dy > AttackRangeY || dy < -AttackRangeY)
            {
                continue;
            }
            GameData.Instance.effects.Spawn(TagAndPrefaps.Ins._effects.Hit, targetPos, Quaternion.identity);
            target.XuLyHp(damage);
        }
    }

    /// <summary>
    /// Starts the first attack; pressed again during an attack, the next combo step follows.
    /// </summary>
    public void Button_Attack_Press()
    {
        if (PlayerMovement.Btn_Attack_bool)
        {
            ComboBool = true;
            return;
        }
        PlayerMovement.Btn_Attack_bool = true;
        PlayerMovement.Attack_Jump_bool = !PlayerMovement.IsGrounded;
        PlayerAnimator.ani = 5;
        _comboStep = 5;
        ComboBool = false;
    }

    /// <summary>
    /// The skill's hit comes from the AttackSkill animation event.
    /// </summary>
    public void Button_Skill_Press(Transform button)
    {
        var coolDown = button.GetComponent<CoolDownControll>();
        if (coolDown.IsCoolDown)
        {
            return;
        }
        PlayerMovement.Btn_Skill_bool = true;
        PlayerAnimator.ani = 9;
        coolDown.StartCoolDown();
    }

    public void Button_SPell_Press(Transform button)
    {
        CastSpell(CreatDataJson.ChangeSpell1, button);
    }

    public void Button_SPell2_Press(Transform button)
    {
        CastSpell(CreatDataJson.ChangeSpell2, button);
    }

    void CastSpell(Equipments spell, Transform button)
    {
        var coolDown = button.GetComponent<CoolDownControll>();
        if (spell == null || coolDown.IsCoolDown)
        {
            return;
        }
        PlayerMovement.Btn_SPell_bool = true;
        PlayerAnimator.ani = 10;
        coolDown.StartCoolDown();
        Attack_1(CreatDataJson.ListDataPlayer[id].MagicPower);
    }

    /// <summary>
    /// Uses one healing potion for 30% of MaxHp.
    /// </summary>
    public void BtnHealing()
    {
        if (CreatDataJson.SaveDataInfo.SlgItemHealth <= 0 || GameData.Instance.IsLose)
        {
            return;
        }
        CreatDataJson.SaveDataInfo.SlgItemHealth -= 1;
        CreatDataJson.SaveSetDataInfo();
        XuLyMauPlayer(MaxHp * 0.3f);
        GameData.Instance.SetBtnHealing();
    }
}
