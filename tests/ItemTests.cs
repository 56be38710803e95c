/*
 * Reloads the game tables and resets the shared bag, money, menu, mission and achievement state.
 * It then drives the bag and shop menus as a player would, sending keys to the open menu's script
 * and picking buttons by name. Tables is also the setup that the fight, quest and skill tests
 * build on.
 */
using Torlero.Game;
using Xunit;

// item.dat: 0 小血瓶 (20), 2 铁剑 (weapon, attack 10, 100), 4 铁矿 (3 make 5 精铁), 6 红宝石 (gem, attack 2).
[Collection("game")]
public class ItemTests
{
	public static void Tables()
	{
		TestGame.Root();
		Plays.InitData("/role.dat");
		ExcepState.InitData("/state.dat");
		Arm.InitData("/item.dat");
		Arm.qualityData = new FinalData("/quality.dat");
		Arm.propData = new FinalData("/prop.dat");
		Mission.InitData("/mission.dat");
		Mission.mstSql.Clear();
		// Every mission row's value is set back to 0 so that kill counts from an earlier test do
		// not carry into this one.
		for (int i = 0; i < Mission.AMSSqlTable.DataLineNum; i++)
		{
			Mission.SetMissionValue(i, 0);
		}
		Achieve.achieveList.Clear();
		Achieve.InitData("/achieve.dat");
		Achieve.ResetAllData();
		RoleData.InitRoleData("0");
		Win.player = new Plays(0);
		Win.MENU_ARM.Clear();
		Win.money = 0;
		Menu.DelMenu();
		SoftMessage.msgBuff.Clear();
	}

	// The open menu's script runs `047,key` (Win.ItemMenu).
	static void Key(int key)
	{
		Win.ItemMenu(Menu.GetMenu().script, key);
	}

	/// <summary>
	/// Points the menu at the last item in the current frame whose name matches, then sends key
	/// 100. If no name matches, the old selection is used.
	/// </summary>
	internal static void Button(string name)
	{
		Menu m = Menu.GetMenu();
		System.Collections.ArrayList items = m.script.frames[m.script.curFrameID].menuItems;
		for (int i = 0; i < items.Count; i++)
		{
			if (((MenuItem)items[i]).name == name)
			{
				m.pointIndex = i;
			}
		}
		Key(100);
	}

	[Fact]
	public void EquipSwapsAndChangesStats()
	{
		Tables();
		int attack = Win.player.attackPower;
		Arm.AddGoods(2);
		Arm.AddGoods(2);
		Arm a = (Arm)Win.MENU_ARM[0], b = (Arm)Win.MENU_ARM[1];
		Win.OpenBag();
		Key(5);
		Assert.Equal(attack + a.attack, Win.player.attackPower);
		Assert.Same(a, RoleData.GetRoleData(0).equipment[0]);
		Assert.Equal(new object[] { b }, Win.MENU_ARM.ToArray());
		// A second Key(5) swaps the swords. The worn one returns to the bag as its own entry of
		// count 1, and attack counts only the sword now worn.
		Key(5);
		Assert.Equal(attack + b.attack, Win.player.attackPower);
		Assert.Same(b, RoleData.GetRoleData(0).equipment[0]);
		Assert.Equal(new object[] { a }, Win.MENU_ARM.ToArray());
		Assert.Equal(1, a.count);
	}

	[Fact]
	public void TakingOffTheWeaponSlotReturnsItUnlessTheBagIsFull()
	{
		Tables();
		int attack = Win.player.attackPower;
		Arm.AddGoods(2);
		Arm sword = (Arm)Win.MENU_ARM[0];
		Win.OpenBag();
		Key(5);
		Button("武器");
		Button("使用");
		Assert.Equal(attack, Win.player.attackPower);
		Assert.Null(RoleData.GetRoleData(0).equipment[0]);
		Assert.Equal(new object[] { sword }, Win.MENU_ARM.ToArray());
		// Back on side 0, Key(5) wears the sword again. Filling the bag to goodsCapacity then
		// makes taking it off fail with 空间不足, and the sword stays worn.
		Win.itemSide = 0;
		Key(5);
		for (int i = 0; i < Arm.goodsCapacity; i++)
		{
			Arm.AddGoods(2);
		}
		Button("武器");
		Button("使用");
		Assert.Same(sword, RoleData.GetRoleData(0).equipment[0]);
		Assert.Equal(attack + sword.attack, Win.player.attackPower);
		Assert.Equal(Arm.goodsCapacity, Win.MENU_ARM.Count);
		Assert.Equal("空间不足", TestGame.LastMessage());
	}

	[Fact]
	public void BoughtSwordsCanHaveAHoleThatTakesAGem()
	{
		Tables();
		// A real Random is used because only some new swords roll holes, so up to 100 are made to
		// find one.
		MCanvas.random = new System.Random();
		Arm sword = null;
		for (int i = 0; i < 100 && (sword == null || sword.holes.Length == 0); i++)
		{
			sword = new Arm(2);
		}
		Assert.NotEmpty(sword.holes);
		int attack = sword.attack;
		Arm.AddGoods(6);
		// Put first so that 镶嵌 acts on the sword. The gem is used up and adds its 2 attack.
		Win.MENU_ARM.Insert(0, sword);
		Win.OpenBag();
		Button("镶嵌");
		Assert.Equal(attack + 2, sword.attack);
		Assert.Equal(new object[] { sword }, Win.MENU_ARM.ToArray());
	}

	[Fact]
	public void PotionHealsAndIsUsedUp()
	{
		Tables();
		Arm.AddGoods(0);
		Win.player.hp = 10;
		Win.OpenBag();
		Key(5);
		Assert.Equal(60, Win.player.hp);
		Assert.Empty(Win.MENU_ARM);
	}

	[Fact]
	public void BuyNeedsMoneyAndSellPaysBack()
	{
		Tables();
		// 铁剑 costs 100 here: 99 money is refused, and 100 buys it and leaves 0. Selling then pays
		// back GetBuyPrice().
		Win.OpenShop("2+0");
		Win.money = 99;
		Key(5);
		Assert.Equal(99, Win.money);
		Assert.Empty(Win.MENU_ARM);
		Win.money = 100;
		Key(5);
		Assert.Equal(0, Win.money);
		Arm sword = (Arm)Win.MENU_ARM[0];
		Assert.Equal(2, sword.id);
		Win.itemSide = 0;
		Menu.iconIndex = 0;
		Button("出售");
		Assert.Empty(Win.MENU_ARM);
		Assert.Equal(sword.GetBuyPrice(), Win.money);
	}

	[Fact]
	public void FullBagRefusesToBuy()
	{
		Tables();
		for (int i = 0; i < Arm.goodsCapacity; i++)
		{
			Arm.AddGoods(2);
		}
		Win.money = 500;
		Win.OpenShop("0");
		Key(5);
		Assert.Equal(500, Win.money);
		Assert.Equal(56, Win.MENU_ARM.Count);
	}

	[Fact]
	public void CombineNeedsEnoughMaterials()
	{
		Tables();
		// Two 铁矿 are short of the 3 that a 精铁 needs, so 合成 changes nothing. A third makes one item
		// 5 and uses all three.
		Arm.AddGoods(4, 2);
		Win.OpenBag();
		Button("合成");
		Assert.Single(Win.MENU_ARM);
		Assert.Equal(2, ((Arm)Win.MENU_ARM[0]).count);
		Arm.AddGoods(4);
		Button("合成");
		Assert.Single(Win.MENU_ARM);
		Assert.Equal(5, ((Arm)Win.MENU_ARM[0]).id);
	}

	[Fact]
	public void GemInTheLastHoleKeepsTheCountAndSortingKeepsTheStats()
	{
		Tables();
		Arm sword = new Arm(2, 1);
		sword.holes = new int[1];
		// With one hole the gem fills it, and the sword stays a single item of attack 10 + 2 = 12.
		// After two more adds, GoodsUpdata keeps it at 12.
		sword.GoodsAddList(6);
		Assert.Equal(1, sword.count);
		Assert.Equal(12, sword.attack);
		Arm.AddGoods(sword);
		Arm.AddGoods(0);
		Arm.GoodsUpdata();
		Assert.Equal(12, sword.attack);
	}
}
