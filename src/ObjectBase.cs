using UnityEngine;

/// <summary>
/// A piece of the level's layout spawned from ObjectBaseInfor: road, decoration or background.
/// </summary>
public class ObjectBase : MonoBehaviour
{
    public void SetInforWithScriptableObject(ObjectBaseInfor.Infor infor)
    {
        transform.position = infor.Position;
    }
}
