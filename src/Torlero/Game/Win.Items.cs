using System.Collections;

namespace Torlero.Game
{
	/// <summary>
	/// Bag, shop, quest, achievement and skill menus (script menus run by items.ms and skill.ms,
	/// whose keys and touches call ItemMenu), buying, selling, crafting, mission kills.
	/// </summary>
	public partial class Win
	{
		/// <summary>
		/// Where the cursor is: 0 the bag grid, 1 the MENU_BUY grid (shop stock or skills), 2 an
		/// equipment slot (Menu.iconIndex is then the slot number).
		/// </summary>
		public static int itemSide;

		public static void OpenBag()
		{
			if (Menu.menus.Count == 0)
			{
				OpenItemMenu("items", "bag", 0);
			}
		}

		public static void OpenShop(string data)
		{
			if (Menu.menus.Count == 0)
			{
				MENU_BUY.Clear();
				MENU_BUY.AddRange(CreateGoodsInArray(data));
				OpenItemMenu("items", "shop", 1);
			}
		}

		static void OpenItemMenu(string ms, string name, int side)
		{
			Menu m = new Menu(ms, name, 0, 0);
			m.menuName = name;
			m.SetTouchFrameID(-1, 0, 100);
			Menu.AddMenu(m);
			Menu.goodsFilter = -1;
			Menu.iconIndex = 0;
			itemSide = side;
			ItemsText(m);
		}

		/// <summary>
		/// '+'-separated item ids; the stock has the table values only (no random bonuses).
		/// </summary>
		public static ArrayList CreateGoodsInArray(string ids)
		{
			ArrayList list = new ArrayList();
			string[] s = GetStrings(ids, '+');
			for (int i = 0; s != null && i < s.Length; i++)
			{
				list.Add(new Arm(ToInt(s[i]), 1));
			}
			return list;
		}

		/// <summary>
		/// Script command 047: key 1-4 moves the cursor, 5 the menu's main action (in the skill
		/// menu: the selection into the first free slot), 7 closes, 100 a touch (the touched item's
		/// name is the command, a slot takes the selection).
		/// </summary>
		public static void ItemMenu(Plays owner, int key)
		{
			Menu m = owner.ownerMenu;
			string cmd = null;
			int slot = -1;
			if (key == 100)
			{
				MenuItem it = (MenuItem)m.script.frames[m.script.curFrameID].menuItems[m.pointIndex];
				cmd = it.name;
				if (it.type == 6 && it.menu != null)
				{
					m.PointLocalUpdata(m.pointIndex);
					itemSide = it.menu.icons == MENU_ARM ? 0 : 1;
				}
				else if (it.type == 7 && Torlero.Game.RoleData.GetRoleData(Torlero.Game.RoleData.selectedRole).equipment[ToInt(it.data)] != null)
				{
					itemSide = 2;
					Menu.iconIndex = ToInt(it.data);
				}
				else if (it.type == 9)
				{
					slot = ToInt(it.data);
				}
				else if (it.type == 10 && it.menu != null)
				{
					int row = (Menu.touchY - m.posY - it.rect.y) / it.menu.lineHeight + it.menu.scrollTop;
					if (row >= 0 && row < it.menu.items.Length)
					{
						it.menu.SetIndex(row);
					}
				}
			}
			else if (key == MCanvas.KEY_FIRE && m.menuName == "skill")
			{
				for (slot = 0; slot < 5 && SetKey.SetKeyList[slot] != null; slot++)
				{
				}
			}
			else if (key == MCanvas.KEY_FIRE)
			{
				cmd = m.menuName == "bag" ? "使用" : m.menuName == "record" ? "领取" : m.menuName != "shop" ? null : itemSide == 1 ? "购买" : "出售";
			}
			else if (key == MCanvas.KEY_ENTER)
			{
				cmd = "关闭";
			}
			else if (key >= MCanvas.KEY_UP && key <= MCanvas.KEY_RIGHT)
			{
				MoveItem(m, key);
			}
			Arm arm = itemSide == 0 ? Arm.GetGoods(Menu.iconIndex) : null;
			if (slot >= 0 && itemSide == 1 && Menu.iconIndex < MENU_BUY.Count)
			{
				SetKey.SetKeys(slot, (Skill)MENU_BUY[Menu.iconIndex]);
			}
			else if (slot >= 0 && arm != null)
			{
				SetKey.SetKeys(slot, arm);
			}
			switch (cmd)
			{
			case "使用":
				UseItem(arm);
				break;
			case "购买":
				BuyItem();
				break;
			case "出售":
				if (arm != null)
				{
					money += arm.GetBuyPrice();
					Arm.MudGoods(Menu.iconIndex);
					ShowMessage("出售:" + arm.name);
				}
				break;
			case "合成":
				if (arm != null)
				{
					Arm.SubGoods(arm, Menu.iconIndex);
				}
				break;
			case "镶嵌":
				SocketItem(arm);
				break;
			case "强化":
				PowerItem(arm);
				break;
			case "任务":
				OpenItemMenu("items", "quest", itemSide);
				break;
			case "成就":
				OpenItemMenu("items", "record", itemSide);
				break;
			case "领取":
				Achieve.GetAchieveBound(ListIndex(m));
				break;
			case "升级":
				LearnSkill();
				break;
			case "清空":
				SetKey.ResetAll();
				break;
			case "关闭":
				Menu.DelMenuID(Menu.menus.IndexOf(m));
				break;
			}
			Menu top = Menu.GetMenu();
			if (top != null && top.menuName.Length > 0)
			{
				ItemsText(top);
			}
		}

		static void MoveItem(Menu m, int key)
		{
			MenuItem it = m.GetMenuItem(10);
			if (it != null && it.menu != null)
			{
				if (key == MCanvas.KEY_UP)
				{
					it.menu.ItemUP(0);
				}
				if (key == MCanvas.KEY_DOWN)
				{
					it.menu.ItemNext(it.menu.items.Length - it.menu.visibleCount);
				}
				return;
			}
			ArrayList items = m.script.frames[m.script.curFrameID].menuItems;
			for (int i = 0; i < items.Count; i++)
			{
				it = (MenuItem)items[i];
				if (it.type == 6 && it.menu != null && (it.menu.icons == MENU_ARM) == (itemSide != 1))
				{
					int n = Menu.iconIndex + (key == MCanvas.KEY_UP ? -it.menu.columns : key == MCanvas.KEY_DOWN ? it.menu.columns : key == MCanvas.KEY_LEFT ? -1 : 1);
					if (n >= 0 && n < it.menu.icons.Count)
					{
						Menu.iconIndex = n;
						Menu.scrollToIcon = true;
					}
					itemSide = it.menu.icons == MENU_ARM ? 0 : 1;
					return;
				}
			}
		}

		static int ListIndex(Menu m)
		{
			MenuItem it = m.GetMenuItem(10);
			return it != null && it.menu != null ? it.menu.selectedIndex : 0;
		}

		/// <summary>
		/// Refreshes the money, hero stats, grid cursors and the "说明" text of the menu.
		/// </summary>
		static void ItemsText(Menu m)
		{
			ArrayList items = m.script.frames[m.script.curFrameID].menuItems;
			int descriptionIndex = -1;
			for (int i = 0; i < items.Count; i++)
			{
				MenuItem it = (MenuItem)items[i];
				if (it.type == 6 && it.menu != null)
				{
					it.menu.pointerAnimation = (it.menu.icons == MENU_ARM) == (itemSide == 0) ? it.menu.script : null;
				}
				if (it.name == "金钱")
				{
					it.data = "金钱:" + money;
				}
				if (it.name == "技能点")
				{
					it.data = "技能点:" + Skill.SKILL_POINT;
				}
				if (it.name == "属性")
				{
					it.data = "生命" + player.hp + "/" + player.maxHp + "  攻击" + player.attackPower + "  防御" + player.defendPower;
				}
				if (it.name == "说明")
				{
					descriptionIndex = i;
				}
			}
			int sel = Menu.iconIndex;
			string s;
			switch (m.menuName)
			{
			case "quest":
				sel = ListIndex(m);
				s = sel < Mission.mstSql.Count ? "&M" : "暂无任务";
				break;
			case "record":
				sel = ListIndex(m);
				s = sel < Achieve.achieveList.Count ? "&C" : "";
				break;
			case "skill":
				s = itemSide == 1 ? (sel < MENU_BUY.Count ? "&S" : "") : Arm.GetGoods(sel) != null ? "&A" : "";
				break;
			default:
				Arm arm = Arm.GetGoods(sel);
				if (arm != null && itemSide == 0)
				{
					if (arm.type == 0)
					{
						CurrentItem = arm;
					}
					if (arm.type == 1)
					{
						CurrentEquip = arm;
					}
				}
				s = itemSide == 2 ? "&P" : itemSide == 1 ? (sel < MENU_BUY.Count ? "&B" : "") : arm != null ? "&A" : "";
				break;
			}
			Menu.SetMenuTopTxt(descriptionIndex, s, -1, -1, true, sel, s == "&B" ? 1 : 0, null);
		}

		/// <summary>
		/// Consumables and equipment, with SetKey.UseSetKey's level and type checks; with an
		/// equipment slot selected, takes that piece off.
		/// </summary>
		static void UseItem(Arm arm)
		{
			if (itemSide == 2)
			{
				TakeOff(Menu.iconIndex);
				return;
			}
			if (arm == null)
			{
				return;
			}
			if (player.level < arm.level)
			{
				ShowMessage("等级不足");
				return;
			}
			if (arm.type != 0 && arm.type != 1)
			{
				ShowMessage("无法使用");
				return;
			}
			Arm.UseGoods(player, arm);
			Arm.MudGoods(Menu.iconIndex);
			Achieve.calcUseItemCount++;
			if (arm.hpRestore + arm.hpRestorePercent > 0)
			{
				Achieve.calcRecoverCount++;
			}
			ShowMessage((arm.type == 1 ? "装备:" : "使用:") + arm.name);
		}

		/// <summary>
		/// The piece in the slot goes back to the bag with its stats removed, as Arm.UseGoods swaps.
		/// </summary>
		static void TakeOff(int slot)
		{
			Arm[] equip = Torlero.Game.RoleData.GetRoleData(Torlero.Game.RoleData.selectedRole).equipment;
			Arm arm = equip[slot];
			if (arm == null)
			{
				return;
			}
			if (Arm.IsGoodsFull())
			{
				ShowMessage("空间不足");
				return;
			}
			Arm.AddGoods(arm);
			Arm.ArmData(player, arm, -1);
			equip[slot] = null;
			Arm.TransRoleArm(player, null);
			ShowMessage("卸下:" + arm.name);
		}

		/// <summary>
		/// The stock sells at its table price; selling gives Arm.GetBuyPrice back.
		/// </summary>
		static void BuyItem()
		{
			if (MyUtil.IsVectorOut(Menu.iconIndex, MENU_BUY))
			{
				return;
			}
			Arm arm = (Arm)MENU_BUY[Menu.iconIndex];
			if (money < arm.price)
			{
				ShowMessage("金钱不足");
				return;
			}
			if (Arm.IsGoodsFull())
			{
				ShowMessage("空间不足");
				return;
			}
			money -= arm.price;
			Arm.AddGoods(arm.id);
			ShowMessage("购买:" + arm.name);
		}

		/// <summary>
		/// Sockets the first gem (type 3) of the bag into the selected equipment.
		/// </summary>
		static void SocketItem(Arm arm)
		{
			if (arm == null || !arm.IsAddlist())
			{
				return;
			}
			int g = 0;
			for (; g < MENU_ARM.Count && ((Arm)MENU_ARM[g]).type != 3; g++)
			{
			}
			if (g == MENU_ARM.Count)
			{
				ShowMessage("没有宝石");
				return;
			}
			Arm gem = (Arm)MENU_ARM[g];
			int count = arm.count;
			arm.GoodsAddList(gem.id);
			arm.count = count;
			Arm.MudGoods(g);
			ShowMessage("镶嵌成功:" + gem.name);
		}

		/// <summary>
		/// One try costs the item's price; PowerArm decides success by plusLevel.
		/// </summary>
		static void PowerItem(Arm arm)
		{
			if (arm == null || !arm.IisPower())
			{
				ShowMessage("无法强化");
				return;
			}
			if (money < arm.price)
			{
				ShowMessage("金钱不足");
				return;
			}
			money -= arm.price;
			if (arm.PowerArm() == 0)
			{
				arm.plusLevel++;
				ShowMessage("强化成功:+" + arm.plusLevel);
			}
			else
			{
				ShowMessage("强化失败");
			}
		}

		/// <summary>
		/// A killed character (table id) counts toward every taken mission that targets it; at
		/// its count the mission is complete (status 2).
		/// </summary>
		public static void MissionKill(int id)
		{
			for (int i = 0; i < Mission.mstSql.Count; i++)
			{
				Mission ms = new Mission(((int[])Mission.mstSql[i])[0]);
				if (ms.mstAchieveID == id && Mission.GetMissionState(ms.id) == 1)
				{
					Mission.SetMissionValue(ms.id, Mission.GetMissionValue(ms.id) + 1);
					if (Mission.GetMissionValue(ms.id) >= ms.mstNum)
					{
						Mission.SetMissionState(ms.id, 2);
						ShowMessage("任务完成:" + ms.mstNameStr);
					}
				}
			}
		}

		/// <summary>
		/// Achievements are checked about once a second of play.
		/// </summary>
		public static void AchieveRun()
		{
			if (frameCount % 18 == 0)
			{
				Achieve.UpdataAchieveDate();
			}
		}
	}
}
