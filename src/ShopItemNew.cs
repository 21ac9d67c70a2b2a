/*
 * A selectable shop slot. A click plays the UI sound and posts EventID.ShopItem with an ItemObject
 * carrying its Index and TypeItem. Each listening slot turns its Select highlight on only when the
 * posted Index matches its own. On enable, the slot with Index 1 is highlighted by default.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemNew : MonoBehaviour
{
	public Image Icon;
	public GameObject Select;
	public Button BtnClick;

	public int Index;
	public TypeItems TypeItem;
	private void OnEnable()
	{
		SetIndex();
	}
	void Start()
	{
		SetIndex();
		BtnClick.onClick.AddListener(ClickObj);
		// The cast expects every ShopItem post to carry an ItemObject. Any other type throws
		// InvalidCastException.
		EventDispatcher.Instance.RegisterListener(EventID.ShopItem, (param) => CheckIndex((ItemObject)param));
	}

	void SetIndex()
	{
		Select.SetActive(CheckIndex());
	}

	bool CheckIndex()
	{
		return Index == 1;
	}

	bool CheckIndexObj(int id)
	{
		return id == Index;
	}

	void CheckIndex(ItemObject io)
	{
		Select.SetActive(CheckIndexObj(io.Index));
	}

	void ClickObj()
	{
		SoundController.Instance.PlaySound(SoundController.Instance.Sound.Ui_Button_In);
		ItemObject io = new ItemObject();
		io.Index = Index;
		io.TypeItem = TypeItem;
		this.PostEvent(EventID.ShopItem, io);

	}
}
/// <summary>
/// The payload of the ShopItem event, read by each slot's listener.
/// </summary>
public class ItemObject
{
	public TypeItems TypeItem;
	public int Index;
}
