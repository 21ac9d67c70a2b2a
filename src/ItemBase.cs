using UnityEngine;

/// <summary>
/// A level object spawned from ObjectDataInfor: enemies, obstacles and level points.
/// </summary>
public class ItemBase : MonoBehaviour
{
    public float Hp = 100;
    // The HP it was made with, given back when the pool reuses it.
    private float _fullHp = -1;

    /// <summary>
    /// Places it, gives back its HP (the entry's when it has one) and shows its parts again, as
    /// pooled objects come back as they were left.
    /// </summary>
    public void SetInforWithScriptableObject(ObjectDataInfor.Infor infor)
    {
        RestoreHp();
        if (infor.Hp > 0)
        {
            Hp = infor.Hp;
        }
        transform.position = infor.Position;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    public virtual void XuLyHp(float Dame)
    {
        Hp -= Dame;
        if (Hp < 0)
        {
            Hp = 0;
        }
    }

    protected void RestoreHp()
    {
        if (_fullHp < 0)
        {
            _fullHp = Hp;
        }
        Hp = _fullHp;
    }
}
