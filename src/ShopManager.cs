/*
 * Runs GameManager's shop panels: five tabs for character stats, items, potions, gems and
 * monsters, with one panel active at a time. Stat levels cost gold at prices from charArray. Items
 * come from itemArray, sorted by price and filtered by kind, and potions have fixed prices.
 * Enchant levels cost gems. Stat, item and enchant purchases spend through GameManager, save on
 * CharacterManager, reapply with ApplyData(1) and redraw their panel. The Up, Down, Left and Right
 * methods move the highlight for pad input. InitItemPanel must run before the item tab is used,
 * since items starts empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ShopManager : MonoBehaviour {

	private static ShopManager instance;
	public static ShopManager Instance
	{
		get { return instance; }
	}

	// The tables have no potion column.
	private const int HP_POTION_PRICE = 100;
	private const int MANA_POTION_PRICE = 100;
	private const int MAX_ENCHANT = 10;

	private static readonly string[] statLabels = { "strLabel", "dexLabel", "intLabel", "hpLabel" };
	/// <summary>
	/// Its order sets the enchant slot: a kind's index here is its slot, and that index plus one is
	/// its item type.
	/// </summary>
	private static readonly string[] kinds = CharacterManager.itemKinds;
	/// <summary>
	/// A sku's index here plus one is its Inapp number in the gem panel.
	/// </summary>
	private static readonly string[] skus = { "sku_bka_inapp1", "sku_bkafree_inapp2", "sku_bka_inapp3", "sku_bkafree_inapp4", "sku_bka_inapp5" };

	private List<ITEM> items = new List<ITEM>();
	// the items of the shown kind, in list order
	public List<ITEM> itemList = new List<ITEM>();

	private int tabType;
	private int posChar;
	private int posPotion;
	private int posItem;
	/// <summary>
	/// Counts the rows filled by the last SelectedItemUpdate, so a shorter list can hide the rows
	/// left over.
	/// </summary>
	private int shownCount;
	private string kind = "weapon";

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		ShowTab(0);
	}

	#region tabs
	public void ClickCharTab() { ClickTab(0); }
	public void ClickItemTab() { ClickTab(1); }
	public void ClickPotionTab() { ClickTab(2); }
	public void ClickGemTab() { ClickTab(3); }
	public void ClickMonsterTab() { ClickTab(4); }

	private void ClickTab(int type)
	{
		ShowTab(type);
		SoundManager.Instance.Play_Effect_Sound("sfx_se_ui_shop_tab_touch_01", false, 0.65f);
	}

	private void ShowTab(int type)
	{
		GameManager gm = GameManager.Instance;
		// Tab numbers: 0 character, 1 item, 2 potion, 3 gem, 4 monster.
		tabType = type;
		gm.objCharPanel.SetActive(type == 0);
		gm.objItemPanel.SetActive(type == 1);
		gm.objPotionPanel.SetActive(type == 2);
		gm.objGemPanel.SetActive(type == 3);
		gm.objMonsterTab.SetActive(type == 4);
	}

	public int GetTabType()
	{
		return tabType;
	}
	#endregion

	#region character
	public void CharacterUpdate()
	{
		for (int stat = 0; stat < statLabels.Length; stat++)
		{
			int level = GetStatLevel(stat);
			Transform row = GameManager.Instance.objCharPanel.transform.FindChild(statLabels[stat]);
			row.FindChild("Level").GetComponent<UILabel>().text = "Lv." + level;
			// Shows the next level's price, or MaxLevel once IsMaxLevel holds.
			row.FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = IsMaxLevel(level) ? Localization.Get("MaxLevel") : Gold(StatPrice(stat, level + 1));
			row.FindChild("Selected").gameObject.SetActive(stat == posChar);
		}
	}

	public void UpStr() { UpStat(0); }
	public void UpDex() { UpStat(1); }
	public void UpInt() { UpStat(2); }
	public void UpEnd() { UpStat(3); }

	private void UpStat(int stat)
	{
		CharacterManager cm = CharacterManager.Instance;
		int level = GetStatLevel(stat);
		if (IsMaxLevel(level))
		{
			GameManager.Instance.DisplayError(Localization.Get("MaxLevel"));
			return;
		}
		// When gold is short, SpendMoney returns false and the level stays unchanged.
		if (!GameManager.Instance.SpendMoney(StatPrice(stat, level + 1)))
		{
			return;
		}
		switch (stat)
		{
		case 0: cm.strLevel++; break;
		case 1: cm.dexLevel++; break;
		case 2: cm.intLevel++; break;
		// Stat 3, and any other value, raises endLevel, matching GetStatLevel's fallthrough.
		default: cm.endLevel++; break;
		}
		cm.SaveCharacterAll();
		cm.ApplyData(1);
		CharacterUpdate();
	}

	private int GetStatLevel(int stat)
	{
		CharacterManager cm = CharacterManager.Instance;
		switch (stat)
		{
		case 0: return cm.strLevel;
		case 1: return cm.dexLevel;
		case 2: return cm.intLevel;
		}
		return cm.endLevel;
	}

	// the price of reaching that level
	private int StatPrice(int stat, int level)
	{
		CharacterProperty p = GameManager.Instance.charArray[level];
		switch (stat)
		{
		case 0: return p.strMoney;
		case 1: return p.dexMoney;
		case 2: return p.intMoney;
		}
		return p.hpMoney;
	}

	private bool IsMaxLevel(int level)
	{
		// The top level is charArray.Length - 1, because StatPrice reads charArray[level + 1];
		// e.g. a length of 51 stops at level 50.
		return level >= GameManager.Instance.charArray.Length - 1;
	}

	// The shop tips, once each: gold enough for a stat level, then for an item not worn.
	private void CheckGoldTips()
	{
		GameManager gm = GameManager.Instance;
		// Shows at most one tip per call. The item tip comes only when the character tip is
		// already used or no stat level is affordable.
		if (gm.tutorialCharacter == 0 && CanBuyStat())
		{
			gm.ActiveTutorialCharacter();
		}
		else if (gm.tutorialItem == 0 && CanBuyItem())
		{
			gm.ActiveTutorialItem();
		}
	}

	private bool CanBuyStat()
	{
		for (int stat = 0; stat < statLabels.Length; stat++)
		{
			int level = GetStatLevel(stat);
			if (!IsMaxLevel(level) && GameManager.Instance.CheckMoney(StatPrice(stat, level + 1)))
			{
				return true;
			}
		}
		return false;
	}

	public void UpInCharacterTab()
	{
		// Rows 0 to 3 match statLabels, and the cursor stops at both ends.
		posChar = Mathf.Max(posChar - 1, 0);
		CharacterUpdate();
	}

	public void DownInCharacterTab()
	{
		posChar = Mathf.Min(posChar + 1, 3);
		CharacterUpdate();
	}
	#endregion

	#region item
	// The play scene has loaded the slot: the shop tips come up here, before GO, where the shop's close leads on.
	public void InitItemPanel()
	{
		// Sorted cheapest first, so list rows and AutoItemSelect's first affordable pick follow
		// price order.
		items = GameManager.Instance.itemArray.OrderBy(item => item.price).ToList();
		CheckGoldTips();
	}

	// kind: weapon, shield, armor, helmet, pants (gloves in endless mode), shoes
	public void SelectedItemUpdate(string kind)
	{
		this.kind = kind;
		int type = ItemType(kind);
		// FindAll keeps the price order of items.
		itemList = items.FindAll(item => item.type == type);
		Transform list = GameManager.Instance.objItemPanel.transform.FindChild("List");
		// Loops over the longer of the new and old lists so rows left from a longer kind are
		// turned off. Item rows are numbered from 1.
		for (int i = 0; i < Mathf.Max(itemList.Count, shownCount); i++)
		{
			Transform entry = list.FindChild("Item" + (i + 1));
			entry.gameObject.SetActive(i < itemList.Count);
			if (i < itemList.Count)
			{
				entry.FindChild("Texture").GetComponent<UITexture>().mainTexture = itemList[i].itemTexture;
				entry.FindChild("Label").GetComponent<UILabel>().text = itemList[i].name;
				entry.FindChild("Price").GetComponent<UILabel>().text = Gold(itemList[i].price);
			}
		}
		shownCount = itemList.Count;
		// Highlights the first, cheapest entry of the new kind.
		SelectItem(1);
	}

	// pos: 1 = the first entry of the shown list
	public void SelectItem(int pos)
	{
		// pos is 1-based. pos 0 clamps to entry 0, a pos past the end to the last entry, and an
		// empty list gives 0.
		posItem = Mathf.Clamp(pos - 1, 0, Mathf.Max(itemList.Count - 1, 0));
		ItemUpdate();
	}

	public void ItemUpdate()
	{
		Transform panel = GameManager.Instance.objItemPanel.transform;
		int equipped = GetEquipped(kind);
		for (int i = 0; i < itemList.Count; i++)
		{
			Transform entry = panel.FindChild("List").FindChild("Item" + (i + 1));
			entry.FindChild("Equipped").gameObject.SetActive(itemList[i].id == equipped);
			entry.FindChild("Selected").gameObject.SetActive(i == posItem);
		}
		int enchant = GetEnchant(kind);
		// The worn item and its enchant show even when the list is empty. The selection part below
		// needs at least one entry.
		panel.FindChild("UpgradeItemLabel").GetComponent<UILabel>().text = GameManager.Instance.FindItem(equipped).name + " +" + enchant;
		// Upgrades end at MAX_ENCHANT, which is 10.
		panel.FindChild("EnchantButton").FindChild("Label").GetComponent<UILabel>().text = enchant >= MAX_ENCHANT ? Localization.Get("MaxLevel") : EnchantPrice(enchant) + " Gems";
		if (itemList.Count == 0)
		{
			return;
		}
		ITEM selected = itemList[posItem];
		panel.FindChild("AddOptionLabel").GetComponent<UILabel>().text = ItemInfo(selected);
		panel.FindChild("BuyButton").FindChild("Label").GetComponent<UILabel>().text = Gold(selected.price);
	}

	private bool CanBuyItem()
	{
		foreach (string k in kinds)
		{
			// Looks for any item of the kind's type that is not worn and is affordable. ItemType
			// maps pants to gloves in endless mode.
			if (items.Exists(item => item.type == ItemType(k) && item.id != GetEquipped(k) && GameManager.Instance.CheckMoney(item.price)))
			{
				return true;
			}
		}
		return false;
	}

	public void BuyItem()
	{
		// Buying the item already worn does nothing, so gold is spent only for a different item.
		if (itemList.Count == 0 || itemList[posItem].id == GetEquipped(kind))
		{
			return;
		}
		if (GameManager.Instance.SpendMoney(itemList[posItem].price))
		{
			SetEquipped(kind, itemList[posItem].id);
			CharacterManager.Instance.SaveItemAll();
			CharacterManager.Instance.ApplyData(1);
			ItemUpdate();
		}
	}

	// +1 enchant level on the equipped item of the shown kind, for gems
	public void EnchantItem()
	{
		int enchant = GetEnchant(kind);
		// Id 0 in a slot counts as nothing worn, so there is nothing to enchant.
		if (GetEquipped(kind) == 0)
		{
			return;
		}
		if (enchant >= MAX_ENCHANT)
		{
			GameManager.Instance.DisplayError(Localization.Get("MaxLevel"));
			return;
		}
		if (GameManager.Instance.SpendGem(EnchantPrice(enchant)))
		{
			// Enchant is stored per kind index in kinds, not per item id.
			CharacterManager.Instance.enchant[System.Array.IndexOf(kinds, kind)] = enchant + 1;
			CharacterManager.Instance.SaveItemAll();
			CharacterManager.Instance.ApplyData(1);
			ItemUpdate();
		}
	}

	// kind: weapon, shield, armor, helmet, pants, shoes
	public int GetEnchant(string kind)
	{
		return CharacterManager.Instance.enchant[System.Array.IndexOf(kinds, kind)];
	}

	private int EnchantPrice(int enchant)
	{
		// e.g. going from level 0 to 1 costs 5 gems, and from 9 to 10 costs 50.
		return 5 * (enchant + 1);
	}

	// The pants kind sells gloves in endless mode (ItemType); this renames its tab.
	public void ChangePanelForEndless()
	{
		GameManager.Instance.labelPatns.text = Localization.Get("glovesLabel");
	}

	private int ItemType(string kind)
	{
		// In endless mode the pants slot shows type 7. Otherwise the type is the kind's index plus
		// one, and a kind not in kinds gives 0, which matches no item.
		if (kind == "pants" && GameManager.Instance.isEndlessMode)
		{
			return 7;
		}
		return System.Array.IndexOf(kinds, kind) + 1;
	}

	private string ItemInfo(ITEM item)
	{
		// Type 1 shows attack and type 2 defense. Any other type shows hp and defense from data1
		// and data2.
		switch (item.type)
		{
		case 1: return "ATK +" + item.data1;
		case 2: return "DEF +" + item.data1;
		}
		return "HP +" + item.data1 + " DEF +" + item.data2;
	}

	private int GetEquipped(string kind)
	{
		CharacterManager cm = CharacterManager.Instance;
		switch (kind)
		{
		case "weapon": return cm.weapon;
		case "shield": return cm.shield;
		case "armor": return cm.armor;
		case "helmet": return cm.helmet;
		case "pants": return cm.pants;
		}
		// Any other kind, unknown names included, reads shoes.
		return cm.shoes;
	}

	private void SetEquipped(string kind, int id)
	{
		CharacterManager cm = CharacterManager.Instance;
		switch (kind)
		{
		case "weapon": cm.weapon = id; break;
		case "shield": cm.shield = id; break;
		case "armor": cm.armor = id; break;
		case "helmet": cm.helmet = id; break;
		case "pants": cm.pants = id; break;
		default: cm.shoes = id; break;
		}
	}

	public void UpInItemTab()
	{
		// posItem is 0-based and SelectItem 1-based, so passing posItem moves the highlight up
		// one, and posItem + 2 moves it down one.
		SelectItem(posItem);
	}

	public void DownInItemTab()
	{
		SelectItem(posItem + 2);
	}

	public void LeftInItemTab()
	{
		// Steps through kinds and stops at either end. Changing kind resets the highlight to the
		// first entry.
		SelectedItemUpdate(kinds[Mathf.Max(System.Array.IndexOf(kinds, kind) - 1, 0)]);
	}

	public void RightInItemTab()
	{
		SelectedItemUpdate(kinds[Mathf.Min(System.Array.IndexOf(kinds, kind) + 1, kinds.Length - 1)]);
	}
	#endregion

	#region potion
	public void PotionUpdate()
	{
		Transform panel = GameManager.Instance.objPotionPanel.transform;
		// Row 0 is hp and row 1 is mana; posPotion picks which one is highlighted.
		ShowPotion(panel.FindChild("hpLabel"), CharacterManager.Instance.GetHPPotion(), HP_POTION_PRICE, posPotion == 0);
		ShowPotion(panel.FindChild("manaLabel"), CharacterManager.Instance.GetManaPotion(), MANA_POTION_PRICE, posPotion == 1);
	}

	private void ShowPotion(Transform row, int count, int price, bool selected)
	{
		row.FindChild("Count").GetComponent<UILabel>().text = "x" + count;
		row.FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = Gold(price);
		row.FindChild("Selected").gameObject.SetActive(selected);
	}

	public void BuyHPPotion()
	{
		if (GameManager.Instance.SpendMoney(HP_POTION_PRICE))
		{
			CharacterManager.Instance.SetHPPotion(CharacterManager.Instance.GetHPPotion() + 1);
			PotionUpdate();
		}
	}

	public void BuyManaPotion()
	{
		if (GameManager.Instance.SpendMoney(MANA_POTION_PRICE))
		{
			CharacterManager.Instance.SetManaPotion(CharacterManager.Instance.GetManaPotion() + 1);
			PotionUpdate();
		}
	}

	public void UpInPotionTab()
	{
		posPotion = 0;
		PotionUpdate();
	}

	public void DownInPotionTab()
	{
		posPotion = 1;
		PotionUpdate();
	}
	#endregion

	#region monster
	public void EnableMonster(string id)
	{
		Transform texture = GameManager.Instance.objMonsterTab.transform.FindChild(id).FindChild("Texture");
		// id is a panel child name holding a number, and monster ids start at 1000, so "1003"
		// reads monsterArray[3].
		texture.GetComponent<UITexture>().mainTexture = GameManager.Instance.monsterArray[int.Parse(id) - 1000].texture1;
		texture.gameObject.SetActive(true);
	}

	public void DisableUpButton(string id)
	{
		GameManager.Instance.objMonsterTab.transform.FindChild(id).FindChild("UpButton").gameObject.SetActive(false);
	}

	public void UnlockMonster(string id)
	{
		GameManager.Instance.objMonsterTab.transform.FindChild(id).FindChild("Lock").gameObject.SetActive(false);
	}
	#endregion

	// sku: one of InappManager.BuyInapp's, in the gem panel's order Inapp1..Inapp5
	public void UpdateLocalPrice(string sku, string price)
	{
		// IndexOf gives -1 for an unknown sku, so n is 0 and no label changes.
		int n = System.Array.IndexOf(skus, sku) + 1;
		if (n > 0)
		{
			GameManager.Instance.objGemPanel.transform.FindChild("Inapp" + n).FindChild("Button").FindChild("Label").GetComponent<UILabel>().text = price;
		}
	}

	private string Gold(long money)
	{
		// The #,### format prints nothing for zero, so zero is written out. e.g. 12500 gives
		// "12,500 G" under a comma-grouping culture.
		return money == 0 ? "0 G" : string.Format("{0:#,###} G", money);
	}
}
