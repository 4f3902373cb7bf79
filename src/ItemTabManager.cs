using UnityEngine;
using System.Collections.Generic;

public class ItemTabManager : MonoBehaviour {

	private static ItemTabManager instance;
	public static ItemTabManager Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		instance = this;
	}

	// The item tutorial: selects the first item of the shown kind the player can afford.
	public void AutoItemSelect()
	{
		List<ITEM> list = ShopManager.Instance.itemList;
		for (int i = 0; i < list.Count; i++)
		{
			if (GameManager.Instance.CheckMoney(list[i].price))
			{
				ShopManager.Instance.SelectItem(i + 1);
				return;
			}
		}
	}
}
