/*
 * Models one inventory item whose numeric fields come from the armData row indexed by its id, with
 * random or given bonuses layered on top. Stats are rebuilt in a fixed order: UpdataBase copies
 * raw columns into the fields, then Updata adds property bonuses (propIds/propValues) and the rows
 * of socketed gems (holes). Running Updata without UpdataBase first would count the bonuses twice.
 * The static members manage the shared inventory in Win.MENU_ARM: AddGoods stacks or appends,
 * MudGoods consumes, SubGoods combines, and GoodsUpdata sorts and rebuilds. UseGoods and ArmData
 * add or subtract item stats on a Plays object and on shared static totals, and GetUseString
 * renders an item as brace-and-pipe markup that InitTxt hands to ColorFont.
 */
using System;
using System.Collections;

using Torlero.Game;
using UnityEngine;
using Object = System.Object;

namespace Torlero.Game {
public class Arm
{
	internal const int SlotNone = - 1;
	internal const int Slot0 = 0;
	internal const int Slot1 = 1;
	internal const int Slot2 = 2;
	internal const int Slot3 = 3;
	internal const byte Kind0 = 0;
	internal const byte Kind1 = 1;
	internal const byte Kind2 = 2;
	internal const byte Kind3 = 3;
	internal const byte Kind4 = 4;
	internal const byte Kind5 = 5;
	internal const byte Kind6 = 6;
	internal const byte Kind7 = 7;
	internal const byte Kind8 = 8;
	internal const byte Kind9 = 9;
	internal const byte Kind10 = 10;
	internal const byte Kind11 = 11;
	internal const byte Kind12 = 12;
	internal const byte Kind13 = 13;
	internal const byte Mode0 = 0;
	internal const byte Mode1 = 1;
	internal const byte Mode2 = 2;
	internal const byte Mode3 = 3;
	public const  int dk = 0;
	public const  int dl = 1;
	/// <summary>
	/// Item table in which each row index is an item id. UpdataBase reads numeric columns 1 to 29
	/// from it, and GetString(0/1, id) gives the name and description. InitData must load it before
	/// any Arm is built.
	/// </summary>
	internal static FinalData armData;
	/// <summary>
	/// Quality table read by AddPro. Column 1 is a roll threshold; columns 2 to 4 are the minimum
	/// and maximum property counts and the maximum hole value for that quality row. InitData does
	/// not load it.
	/// </summary>
	internal static FinalData qualityData;
	/// <summary>
	/// Property table read by AddPro: a row index is a property id, column 1 its maximum roll and
	/// column 2 a divisor.
	/// </summary>
	internal static FinalData propData;
	/// <summary>
	/// Shared text layout built by InitTxt; each call replaces it, so only the most recent item's
	/// description is held.
	/// </summary>
	internal static ColorFont textFont;
	/// <summary>
	/// Position in the source list last given to GetGoodsList; it is written for every scanned
	/// item, matching or not.
	/// </summary>
	internal int listIndex;
	internal int id;
	internal String name;
	internal int type;
	internal int subType;
	internal int roleLimit;
	internal int slot;
	internal int level;
	internal int hpRestorePercent;
	internal int mpRestorePercent;
	internal int hpRestore;
	internal int mpRestore;
	internal int maxHp;
	internal int maxMp;
	internal int attackUp;
	internal int defenseUp;
	internal int critical;
	internal int dodge;
	internal int combineTarget;
	internal int effectRate;
	internal int effectState;
	internal int attack;
	internal int defense;
	internal int specialA;
	internal int specialB;
	internal int modelId;
	internal int combineCount;
	internal int iconId;
	internal int magic;
	internal int price;
	internal int levelGrowth;
	internal int maxStack;
	internal int numberStyle;
	internal String labelPrefix;
	internal String labelSuffix;
	internal int labelOffsetX;
	internal int labelOffsetY;
	internal String description;
	internal int maxHoles;
	/// <summary>
	/// Stack size. AddGoods(Arm) raises it when an item with the same stackable id is added;
	/// MudGoods lowers it and removes the entry at zero.
	/// </summary>
	internal int count;
	internal int plusLevel;
	internal int quality;
	internal int refineCount;
	/// <summary>
	/// Parallel arrays: propIds[i] selects which stat propValues[i] adds to, using ids 0 to 9 in
	/// the order maxHp, maxMp, critical, dodge, attack, defense, specialA, specialB, magic, price.
	/// The shown code always sets both together, so they are both null or of equal length.
	/// </summary>
	internal int[] propIds;
	internal int[] propValues;
	internal int holeCount;
	/// <summary>
	/// Socketed gem item ids, one per hole, where 0 marks an empty hole; the array length is the
	/// usable hole count.
	/// </summary>
	internal int[] holes;
	/// <summary>
	/// Key searched by GetGoodsListID; -1 means none is assigned, and InitArm resets it to that.
	/// </summary>
	internal int setKeyIndex = - 1;
	public static int foundArmId;
	public static int playerDefenseBonus;
	public static int playerAttackBonus;
	public static int moneyBonus;
	public static int specialBTotal;
	/// <summary>
	/// Single shared equipped effect: ArmData overwrites it with the last added item that has an
	/// effect, and clears it when any such item is removed.
	/// </summary>
	public static int equipEffectRate;
	public static int equipEffectState;
	public Arm(int armId) {
		this.InitArm(armId, 0);
	}
	public Arm(int armId, int mode) {
		this.InitArm(armId, mode);
	}
	internal static String[] qualityNames;
	internal static String[] partNames;
	internal static int[] qualityColors;
	/// <summary>
	/// Quality names and colours are indexed by quality, with five entries each; partNames has
	/// three entries.
	/// </summary>
	static Arm() {
		qualityNames = new String[] {"陈旧", "普通", "高级", "稀有", "史诗"};
		partNames = new String[] {"武器", "衣服", "法宝"};
		qualityColors = new int[] {15395559, 9551817, 9469116, 16691200, 16711890};
	}

	/// <summary>
	/// Modes for GetUseString: tablePriceMode shows the stored price, sellPriceMode the result of
	/// GetBuyPrice.
	/// </summary>
	public static int tablePriceMode = 0;
	public static int sellPriceMode = 1;
	/// <summary>
	/// Divisor passed to Win.GetNumCent in GetBuyPrice; a non-positive value is reset to 10 there.
	/// </summary>
	internal static int priceDivisor = 10;
	internal static int columnStart = 6;
	internal static int columnEnd = 21;
	/// <summary>
	/// Maximum number of entries in Win.MENU_ARM; a stack counts as one entry regardless of its
	/// count.
	/// </summary>
	public static int goodsCapacity = 56;
	/// <summary>
	/// Half-open column range [6, 21) scanned by the static GetString.
	/// </summary>
	internal static int statColumnStart = 6;
	internal static int statColumnEnd = 21;
	/// <summary>
	/// Mode 0 rolls random quality, holes and properties through AddPro, which acts only on type 1
	/// items; any other mode keeps only the table row. count restarts at 1.
	/// </summary>
	public void InitArm(int armId, int mode) {
		this.id = armId;
		// Base fields must be loaded before AddPro, because AddPro checks type and its Updata adds
		// onto these fields.
		this.UpdataBase(armId);
		this.name = armData.GetString(0, armId);
		this.description = armData.GetString(1, armId);
		this.setKeyIndex = - 1;
		this.count = 1;
		if (mode == 0) {
			this.AddPro();
		}
	}
	public static void InitData(String path) {
		armData = new FinalData(path);
	}
	/// <summary>
	/// Rolls random extras for type 1 items. Quality ends as the last row whose threshold is above
	/// the roll, so later matching rows override earlier ones; if no row matches, quality keeps its
	/// prior value. Example: thresholds 1000, 400, 100 and a roll of 250 match rows 0 and 1, giving
	/// quality 1.
	/// </summary>
	public void AddPro() {
		if (this.IisPower()) {
			int roll = Win.GetRandom(0, 1000);
			int row;
			int threshold;
			for (row = 0;row < qualityData.DataLineNum;row ++ ) {
				threshold = qualityData.GetValue(row, 1);
				if (roll < threshold) {
					this.quality = row;
				}
			}

			int column = 2;
			int minProps = qualityData.GetValue(this.quality, column ++ );
			int maxProps = qualityData.GetValue(this.quality, column ++ );
			this.maxHoles = qualityData.GetValue(this.quality, column ++ );
			// Holes start empty (all 0); their count is random up to the quality's maximum hole
			// value.
			this.holeCount = Win.GetRandom(0, this.maxHoles);
			this.holes = new int[this.holeCount];
			int propCount = Win.GetRandom(minProps, maxProps);
			this.propIds = new int[propCount];
			this.propValues = new int[propCount];
			for (int i = 0;i < propCount;i ++ ) {
				// Property ids are table rows. Only ids 0 to 9 change a stat in UpdataPro; other
				// ids are kept but add nothing.
				int propId = Win.GetRandom(0, propData.DataLineNum);
				int propMax = propData.GetValue(propId, 1);
				int propDivisor = propData.GetValue(propId, 2);
				// A zero divisor is treated as 1 to avoid division by zero.
				if (propDivisor == 0) {
					propDivisor = 1;
				}

				int value = Win.GetRandom(1, propMax);
				this.propIds[i] = propId;
				// Integer division: a roll of 37 with divisor 10 stores 3, and any roll below the
				// divisor stores 0.
				this.propValues[i] = value / propDivisor;
			}

			this.Updata();
		}
	}
	/// <summary>
	/// Adds property bonuses and then gem bonuses onto the current fields. It only adds, so it must
	/// run right after UpdataBase; calling it twice in a row counts every bonus twice.
	/// </summary>
	public void Updata() {
		this.UpdataPro();
		this.UpdataList();
	}
	/// <summary>
	/// Overwrites every base field from armData row armId, columns 1 to 29 in the order shown,
	/// which discards any bonuses added earlier. Columns 12 to 21 hold maxHp through price, the
	/// same order as property ids 0 to 9.
	/// </summary>
	public void UpdataBase(int armId) {
		int column = 1;
		this.type = armData.GetValue(armId, column ++ );
		this.subType = armData.GetValue(armId, column ++ );
		this.roleLimit = armData.GetValue(armId, column ++ );
		this.slot = armData.GetValue(armId, column ++ );
		this.level = armData.GetValue(armId, column ++ );
		this.hpRestorePercent = armData.GetValue(armId, column ++ );
		this.mpRestorePercent = armData.GetValue(armId, column ++ );
		this.hpRestore = armData.GetValue(armId, column ++ );
		this.mpRestore = armData.GetValue(armId, column ++ );
		this.attackUp = armData.GetValue(armId, column ++ );
		this.defenseUp = armData.GetValue(armId, column ++ );
		this.maxHp = armData.GetValue(armId, column ++ );
		this.maxMp = armData.GetValue(armId, column ++ );
		this.critical = armData.GetValue(armId, column ++ );
		this.dodge = armData.GetValue(armId, column ++ );
		this.attack = armData.GetValue(armId, column ++ );
		this.defense = armData.GetValue(armId, column ++ );
		this.specialA = armData.GetValue(armId, column ++ );
		this.specialB = armData.GetValue(armId, column ++ );
		this.magic = armData.GetValue(armId, column ++ );
		this.price = armData.GetValue(armId, column ++ );
		this.maxStack = armData.GetValue(armId, column ++ );
		this.modelId = armData.GetValue(armId, column ++ );
		this.combineCount = armData.GetValue(armId, column ++ );
		this.iconId = armData.GetValue(armId, column ++ );
		this.combineTarget = armData.GetValue(armId, column ++ );
		this.effectRate = armData.GetValue(armId, column ++ );
		this.effectState = armData.GetValue(armId, column ++ );
		this.levelGrowth = armData.GetValue(armId, column ++ );
	}
	public void UpdataPro() {
		if (this.propIds == null) {
			return;
		}

		// Ids with no matching case fall through the switch and change nothing.
		for (int i = 0;i < this.propIds.Length;i ++ ) {
			switch (this.propIds[i]) {
			case 0:
				this.maxHp += this.propValues[i];
				break;
			case 1:
				this.maxMp += this.propValues[i];
				break;
			case 2:
				this.critical += this.propValues[i];
				break;
			case 3:
				this.dodge += this.propValues[i];
				break;
			case 4:
				this.attack += this.propValues[i];
				break;
			case 5:
				this.defense += this.propValues[i];
				break;
			case 6:
				this.specialA += this.propValues[i];
				break;
			case 7:
				this.specialB += this.propValues[i];
				break;
			case 8:
				this.magic += this.propValues[i];
				break;
			case 9:
				this.price += this.propValues[i];
				break;
			}
		}
	}
	/// <summary>
	/// Adds each socketed gem's own row, columns 12 to 21, onto this item, skipping empty holes
	/// (0). Example: a gem row with 15 in column 16 raises attack by 15.
	/// </summary>
	public void UpdataList() {
		if (this.holes == null) {
			return;
		}

		for (int i = 0;i < this.holes.Length;i ++ ) {
			if (this.holes[i] == 0) {
				continue;
			}

			int gemId = this.holes[i];
			int column = 12;
			this.maxHp += armData.GetValue(gemId, column ++ );
			this.maxMp += armData.GetValue(gemId, column ++ );
			this.critical += armData.GetValue(gemId, column ++ );
			this.dodge += armData.GetValue(gemId, column ++ );
			this.attack += armData.GetValue(gemId, column ++ );
			this.defense += armData.GetValue(gemId, column ++ );
			this.specialA += armData.GetValue(gemId, column ++ );
			this.specialB += armData.GetValue(gemId, column ++ );
			this.magic += armData.GetValue(gemId, column ++ );
			this.price += armData.GetValue(gemId, column ++ );
		}
	}
	/// <summary>
	/// Returns null instead of throwing when index falls outside Win.MENU_ARM.
	/// </summary>
	public static Arm GetGoods(int index) {
		if (MyUtil.IsVectorOut(index, Win.MENU_ARM)) {
			return null;
		}

		return ((Arm)Win.MENU_ARM[index]);
	}
	/// <summary>
	/// Filters by type, where a -1 entry in types matches every item. An item is added once even if
	/// several entries match, because the inner loop breaks on the first hit.
	/// </summary>
	public static ArrayList GetGoodsList(int[] types, ArrayList source) {
		ArrayList result = new ArrayList();
		for (int i = 0;i < source.Count;i ++ ) {
			Arm arm = (Arm)source[i];
			arm.listIndex = i;
			for (int k = 0;k < types.Length;k ++ ) {
				if (arm.type == types[k] || types[k] == - 1) {
					result.Add(arm);
					break;
				}
			}
		}

		return result;
	}
	public static ArrayList GetGoodsList(int type, ArrayList source) {
		return GetGoodsList(new int[] {type}, source);
	}
	/// <summary>
	/// Total hole count, or 0 when holes is null.
	/// </summary>
	public int GetAddlistNumMax() {
		if (this.holes == null) {
			return 0;
		}

		return this.holes.Length;
	}
	/// <summary>
	/// Counts holes whose value is 0, that is the empty ones; returns 0 when holes is null.
	/// </summary>
	public int GetAddlistNumUse() {
		int free = 0;
		if (this.holes == null) {
			return 0;
		}

		for (int i = 0;i < this.holes.Length;i ++ ) {
			if (this.holes[i] == 0) {
				free ++ ;
			}
		}

		return free;
	}
	/// <summary>
	/// Check to run before GoodsAddList: it shows a message and returns false when the item has no
	/// holes or none of them is empty.
	/// </summary>
	public bool IsAddlist() {
		if (this.holes == null || this.holes.Length == 0) {
			Win.ShowMessage("没有孔位");
			return false;
		}

		int free = 0;
		for (int i = 0;i < this.holes.Length;i ++ ) {
			if (this.holes[i] == 0) {
				free ++ ;
			}
		}

		if (free == 0) {
			Win.ShowMessage("孔位已满");
			return false;
		}

		return true;
	}
	/// <summary>
	/// Puts gemId into the first empty hole; if every hole is filled nothing is placed, but stats
	/// are still rebuilt. Needs holes to be non-null, which IsAddlist checks. Always returns 0.
	/// </summary>
	public int GoodsAddList(int gemId) {
		for (int i = 0;i < this.holes.Length;i ++ ) {
			if (this.holes[i] == 0) {
				this.holes[i] = gemId;
				break;
			}
		}

		// Rebuild from the base row first so existing bonuses are not added twice.
		this.UpdataBase(this.id);
		this.Updata();
		return 0;
	}
	/// <summary>
	/// Lists the nonzero stat columns 12 to 21 of a row as {propId, value} pairs, with propId =
	/// column - 12. Example: 30 in column 16 gives {4, 30}, which UpdataPro later adds to attack.
	/// </summary>
	public static ArrayList GetArmProList(int armId) {
		ArrayList result = new ArrayList();
		for (int columns = 10, column = 12;column < 12 + columns;column ++ ) {
			int value = armData.GetValue(armId, column);
			if (value != 0) {
				int[] entry = new int[] {column - 12, value};
				result.Add(entry);
			}
		}

		return result;
	}
	/// <summary>
	/// Copies another row's stat columns onto this item as extra properties; refineCount rises by
	/// one only when that row had at least one nonzero stat.
	/// </summary>
	public void GoodsAddPro(int armId) {
		ArrayList list = GetArmProList(armId);
		for (int i = 0;i < list.Count;i ++ ) {
			int[] entry = (int[])list[i];
			int propId = entry[0];
			int value = entry[1];
			this.GoodsAddPro(propId, value);
		}

		if (list.Count > 0) {
			this.refineCount ++ ;
		}
	}
	/// <summary>
	/// Appends one property by copying both arrays into arrays one element longer, keeping them
	/// parallel, then rebuilds stats from the base row.
	/// </summary>
	public void GoodsAddPro(int propId, int value) {
		if (this.propIds == null) {
			this.propIds = new int[1];
			this.propValues = new int[1];
			this.propIds[0] = propId;
			this.propValues[0] = value;
		} else {
			int[] newIds = new int[this.propIds.Length + 1];
			int[] newValues = new int[this.propIds.Length + 1];
			for (int i = 0;i < this.propIds.Length;i ++ ) {
				newIds[i] = this.propIds[i];
				newValues[i] = this.propValues[i];
			}

			newIds[this.propIds.Length] = propId;
			newValues[this.propIds.Length] = value;
			this.propIds = newIds;
			this.propValues = newValues;
		}

		this.UpdataBase(this.id);
		this.Updata();
	}
	public String GetUseString() {
		return this.GetUseString(tablePriceMode);
	}
	/// <summary>
	/// Builds markup in which '{' plus one colour character opens a coloured run, '}' closes it and
	/// '|' ends an entry. The order is: name line, level and role requirements, description,
	/// restores and boosts, stats, effect, holes, combine recipe, price.
	/// </summary>
	public String GetUseString(int mode) {
		String plusText = "";
		if (this.plusLevel > 0) {
			plusText = "+" + this.plusLevel;
		}

		// The colour character is quality + 66, so quality 0 gives 'B' and quality 2 gives 'D'.
		char colorCode = (char)(this.quality + 18 + 48);
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		// Refined items show the refine count after the name; only unrefined items show the
		// subType tag for 11, 12 or 13.
		if (this.refineCount > 0) {
			builder.Append("{" + colorCode + plusText + this.name + "}{1+" + this.refineCount + "}|");
		} else {
			builder.Append("{" + colorCode + plusText + this.name + "}");
			switch (this.subType) {
			case 11:
				builder.Append("{4[镶嵌]}");
				break;
			case 12:
				builder.Append("{3[强化]}");
				break;
			case 13:
				builder.Append("[基础]");
				break;
			}

			builder.Append("|");
		}

		// The level requirement line appears only while the player's level is below the item's.
		if (this.level > 0 && Win.player.level < this.level) {
			builder.Append("{4  " + this.level + armData.GetItemName(6) + "}|");
		}

		String roleName;
		// roleLimit -1 means any role; otherwise the limit is shown only when the selected role
		// differs.
		if (this.roleLimit != - 1 && RoleData.selectedRole != this.roleLimit) {
			roleName = Plays.finalData.GetString(0, this.roleLimit);
			builder.Append("{4  " + roleName + armData.GetItemName(4) + "}|");
		}

		// A description of "-" is treated as none.
		if (this.description != null && !this.description.Equals("-")) {
			builder.Append(this.description + "|");
		}

		// Colour code per stat: "1" when some property with a positive value adds to that stat,
		// "0" otherwise, so stats carrying a bonus stand out.
		String maxHpColor = "0";
		String maxMpColor = "0";
		String criticalColor = "0";
		String dodgeColor = "0";
		String attackColor = "0";
		String defenseColor = "0";
		String specialAColor = "0";
		String specialBColor = "0";
		String magicColor = "0";
		String priceColor = "0";
		int i;
		if (this.propIds != null) {
			for (i = 0;i < this.propIds.Length;i ++ ) {
				switch (this.propIds[i]) {
				case 0:
					if (this.propValues[i] > 0) {
						maxHpColor = "1";
					}

					break;
				case 1:
					if (this.propValues[i] > 0) {
						maxMpColor = "1";
					}

					break;
				case 2:
					if (this.propValues[i] > 0) {
						criticalColor = "1";
					}

					break;
				case 3:
					if (this.propValues[i] > 0) {
						dodgeColor = "1";
					}

					break;
				case 4:
					if (this.propValues[i] > 0) {
						attackColor = "1";
					}

					break;
				case 5:
					if (this.propValues[i] > 0) {
						defenseColor = "1";
					}

					break;
				case 6:
					if (this.propValues[i] > 0) {
						specialAColor = "1";
					}

					break;
				case 7:
					if (this.propValues[i] > 0) {
						specialBColor = "1";
					}

					break;
				case 8:
					if (this.propValues[i] > 0) {
						magicColor = "1";
					}

					break;
				case 9:
					if (this.propValues[i] > 0) {
						priceColor = "1";
					}

					break;
				}
			}
		}

		if (this.hpRestorePercent > 0) {
			builder.Append(armData.GetItemName(7) + this.hpRestorePercent + "%|");
		}

		if (this.mpRestorePercent > 0) {
			builder.Append(armData.GetItemName(8) + this.mpRestorePercent + "%|");
		}

		if (this.hpRestore > 0) {
			builder.Append(armData.GetItemName(9) + this.hpRestore + "|");
		}

		if (this.mpRestore > 0) {
			builder.Append(armData.GetItemName(10) + this.mpRestore + "|");
		}

		if (this.attackUp > 0) {
			builder.Append(armData.GetItemName(11) + this.attackUp + "|");
		}

		if (this.defenseUp > 0) {
			builder.Append(armData.GetItemName(12) + this.defenseUp + "|");
		}

		// Stats show their final totals (base plus properties and gems); zero or negative totals
		// are omitted.
		if (this.maxHp > 0) {
			builder.Append("{" + maxHpColor + armData.GetItemName(13) + this.maxHp + "}|");
		}

		if (this.maxMp > 0) {
			builder.Append("{" + maxMpColor + armData.GetItemName(14) + this.maxMp + "}|");
		}

		if (this.critical > 0) {
			builder.Append("{" + criticalColor + armData.GetItemName(15) + this.critical + "}|");
		}

		if (this.dodge > 0) {
			builder.Append("{" + dodgeColor + armData.GetItemName(16) + this.dodge + "}|");
		}

		if (this.attack > 0) {
			builder.Append("{" + attackColor + armData.GetItemName(17) + this.attack + "}|");
		}

		if (this.defense > 0) {
			builder.Append("{" + defenseColor + armData.GetItemName(18) + this.defense + "}|");
		}

		if (this.specialA > 0) {
			builder.Append("{" + specialAColor + armData.GetItemName(19) + this.specialA + "}|");
		}

		if (this.specialB > 0) {
			builder.Append("{" + specialBColor + armData.GetItemName(20) + this.specialB + "}|");
		}

		if (this.magic > 0) {
			builder.Append("{" + magicColor + armData.GetItemName(21) + this.magic + "}|");
		}

		if (this.effectRate > 0) {
			builder.Append(armData.GetItemName(28) + "{0" + this.effectRate + "%}");
			String stateName = ExcepState.data.GetString(ExcepState.TextName, this.effectState);
			builder.Append    (armData.GetItemName(29) +     "{0" + stateName + "}|");
		}

		String holeLabel = "镶嵌:";
		int hole;
		// Each hole's colour character is its index digit, so hole 0 uses '0' and hole 1 uses '1';
		// empty holes show a fixed entry.
		for (hole = 0;hole < this.holeCount;hole ++ ) {
			if (this.holes[hole] == 0) {
				builder.Append(holeLabel + "{0无}|");
			} else {
				builder.Append(holeLabel + "{" + hole + armData.GetString(0, this.holes[hole]) +
					"}|");
			}
		}

		// Shows how many of this item combine into combineTarget, the same count SubGoods
		// requires.
		if (this.combineTarget > 0) {
			builder.Append(    "{0" + this.combineCount + "}" +        armData.GetItemName(25) +
				     "{2" + armData.GetString(0, this.combineTarget) + "}|");
		}

		// Column 22 is used only as the item-name index for the price label.
		int priceColumn = 22;
		int shownPrice = this.price;
	if (shownPrice != 0) {
			String name = armData.GetItemName(priceColumn);
			// With mode sellPriceMode the buy price is shown; otherwise the stored price is shown.
			if (mode == sellPriceMode) {
				shownPrice = this.GetBuyPrice();
			}

			builder.Append(            name +     "{0" + shownPrice + "}|");
		}

		return builder.ToString();
	}
	/// <summary>
	/// Computes Win.GetNumCent(price, priceDivisor) and raises the result to 1 when it comes out
	/// zero or negative.
	/// </summary>
	public int GetBuyPrice() {
		if (priceDivisor <= 0) {
			priceDivisor = 10;
		}

		int buyPrice = Win.GetNumCent(this.price, priceDivisor);
		if (buyPrice <= 0) {
			buyPrice = 1;
		}

		return buyPrice;
	}
	/// <summary>
	/// Lists the nonzero stat columns 6 to 20 of a table row, each labelled with the item name at
	/// the next column index; the colour character depends only on the sign of Win.aaa.
	/// </summary>
	public static String GetString(int armId) {
		char colorCode;
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		colorCode = '<';
		if (Win.aaa < 0) {
			colorCode = 'A';
		}

		for (int column = statColumnStart;column < statColumnEnd;column ++ ) {
			int value = armData.GetValue(armId, column);
			if (value != 0) {
				String itemName = armData.GetItemName(column + 1);
				builder.Append("{");
				builder.Append(colorCode);
				builder.Append(itemName);
				builder.Append(value);
				builder.Append("}|");
			}
		}

		return builder.ToString();
	}
	/// <summary>
	/// Applies the type filter first, then uses Menu.iconIndex as the position inside the filtered
	/// list; returns null when that index is out of range.
	/// </summary>
	public static Arm GetSelectOpArm(int type, ArrayList source) {
		ArrayList list = GetGoodsList(type, source);
		if (MyUtil.IsVectorOut(Menu.iconIndex, list) == false) {
			return (Arm)list[Menu.iconIndex];
		}

		return null;
	}
	/// <summary>
	/// Collects every row whose column 20 equals packId, the column UpdataBase stores as magic. A
	/// packId of 0 or less never matches, and no match returns null rather than an empty array.
	/// </summary>
	public static int[] GetPackList(int packId) {
		ArrayList list = new ArrayList();
		int row;
		int rowPack;
		int[] entry;
		for (row = 0;row < armData.DataLineNum;row ++ ) {
			rowPack = armData.GetValue(row, 20);
			if (rowPack == packId && packId > 0) {
				entry = new int[] {row};
				list.Add(entry);
			}
		}

		if (list.Count == 0) {
			return null;
		}

		int[] result = new int[list.Count];
		for (int i = 0;i < list.Count;i ++ ) {
			int[] item = (int[])list[i];
			result[i] = item[0];
		}

		return result;
	}
	public static String GetPackListName(int packId) {
		int[] list = GetPackList(packId);
		if (list == null) {
			return "";
		}

		String text = "";
		for (int i = 0;i < list.Length;i ++ ) {
			int armId = list[i];
			// Entries equipped by the selected role get ':' as colour, others 'A'.
			char colorCode = 'A';
			if (IsroleArmPack(armId)) {
				colorCode = ':';
			}

			text = text + "{" + colorCode + armData.GetString(0, list[i]) + "}|";
		}

		return text;
	}
	/// <summary>
	/// True when any non-null equipment slot of the selected role holds an item with this id.
	/// </summary>
	public static bool IsroleArmPack(int armId) {
		bool found = false;
		RoleData role = RoleData.GetRoleData(RoleData.selectedRole);
		for (int i = 0;i < role.equipment.Length;i ++ ) {
			if (role.equipment[i] != null && role.equipment[i].id == armId) {
				found = true;
				break;
			}
		}

		return found;
	}
	/// <summary>
	/// width is reduced by MCanvas.paddedSize before layout.
	/// </summary>
	public void InitTxt(int width, int mode) {
		String text = this.GetUseString(mode);
		textFont = new ColorFont(text, width - MCanvas.paddedSize);
	}
	/// <summary>
	/// Defaults to mode 1 (sellPriceMode), which shows the buy price.
	/// </summary>
	public void InitTxt(int width) {
		this.InitTxt(width, sellPriceMode);
	}
	/// <summary>
	/// types is a '+'-separated id list. Rows are matched on column 2, which UpdataBase stores as
	/// subType, and on column 5 (level), inclusive of both bounds. Matches go through a memory
	/// stream because their number is unknown until the scan ends. Returns a random match, or -1 if
	/// none; the result is also kept in foundArmId.
	/// </summary>
	public static int GetFindArmID(String types, int minLevel, int maxLevel) {
		// Reset so that a search with no match leaves -1.
		foundArmId = - 1;
		String[] parts = Win.GetStrings(types, '+');
		int[] typeIds = new int[parts.Length];
		for (int i = 0;i < typeIds.Length;i ++ ) {
			typeIds[i] = Win.ToInt(parts[i]);
		}

		try {
			System.IO.MemoryStream buffer = new System.IO.MemoryStream();
			DataOutputStream output = new DataOutputStream(buffer);
			int found = 0;
			int row;
			int rowType;
			int rowLevel;
			bool match;
			int k;
			for (row = 0;row < armData.DataLineNum;row ++ ) {
				rowType = armData.GetValue(row, 2);
				rowLevel = armData.GetValue(row, 5);
				match = false;
				// An empty id list matches every row.
				if (parts == null || parts.Length == 0) {
					match = true;
				} else {
					for (k = 0;k < typeIds.Length;k ++ ) {
						if (rowType == typeIds[k]) {
							match = true;
							break;
						}
					}
				}

				if (match && rowLevel >= minLevel && rowLevel <= maxLevel) {
					output.writeInt(row);
					found ++ ;
				}
			}

			int[] ids = new int[found];
			System.IO.MemoryStream source = new System.IO.MemoryStream(buffer.
				     ToArray());
			DataInputStream input = new DataInputStream(source);
			for (int j = 0;j < found;j ++ ) {
				ids[j] = input.ReadInt();
			}

			input.Close();
			output.Close();
		if (found > 0) {
				int pick = Win.GetRandom(0, found);
				foundArmId = ids[pick];
			}
		} catch (System.IO.IOException e) {
			e.ToString();
		}
		return foundArmId;
	}
	/// <summary>
	/// Each of the three level scalers returns level * value + quality * levelGrowth. Example:
	/// level 5, value 3, quality 2, growth 4 gives 15 + 8 = 23.
	/// </summary>
	public int GetAttackLevelValue(int value) {
		return this.level * value + this.quality * this.levelGrowth;
	}
	public int GetDelineLevelValue(int value) {
		return this.level * value + this.quality * this.levelGrowth;
	}
	public int GetMigicLevelValue(int value) {
		return this.level * value + this.quality * this.levelGrowth;
	}
	public bool IsPackOK() {
		return false;
	}
	/// <summary>
	/// Only type 1 items take random properties in AddPro.
	/// </summary>
	public bool IisPower() {
		if (this.type == 1) {
			return true;
		}

		return false;
	}
	/// <summary>
	/// Rolls one upgrade attempt without changing plusLevel. The success chance by plusLevel is 100
	/// up to 3, 75 for 4-7, 30 for 8-12, 20 for 13-15 and 10 above that. Returns 0 on success,
	/// otherwise 1, 2 or 3 for the 4-7, 8-12 and 13+ bands; a failure at 3 or below still returns
	/// 0. Example: plusLevel 10 has a 30 percent chance and returns 2 on failure.
	/// </summary>
	public int PowerArm() {
		int result = 0;
		int chance = 10;
		if (this.plusLevel <= 3) {
			chance = 100;
		} else if (this.plusLevel >= 4 && this.plusLevel <= 7) {
			chance = 75;
		} else if (this.plusLevel >= 8 && this.plusLevel <= 12) {
			chance = 30;
		} else if (this.plusLevel >= 13 && this.plusLevel <= 15) {
			chance = 20;
		} else if (this.plusLevel >= 15) {
			chance = 10;
		}

		bool success = false;
		int roll = Win.GetRandom(0, 100);
		if (roll < chance) {
			success = true;
		}

		if (success) {
			result = 0;
		} else if (this.plusLevel >= 4 && this.plusLevel <= 7) {
			result = 1;
		} else if (this.plusLevel >= 8 && this.plusLevel <= 12) {
			result = 2;
		} else if (this.plusLevel >= 13) {
			result = 3;
		}

		return result;
	}
	/// <summary>
	/// Returns ids of rows whose column 1 (type) equals type and whose chosen column lies within
	/// [min, max]; unlike GetPackList it returns an empty array when nothing matches.
	/// </summary>
	public static int[] GetArmListLevel(int min, int max, int column, int type) {
		ArrayList list = new ArrayList();
		for (int row = 0;row < armData.DataLineNum;row ++ ) {
			int value = armData.GetValue(row, column);
			int rowType = armData.GetValue(row, 1);
			if (rowType == type && value >= min && value <= max) {
				int[] entry = new int[] {row};
				list.Add(entry);
			}
		}

		int[] result = new int[list.Count];
		for (int i = 0;i < result.Length;i ++ ) {
			int[] item = (int[])list[i];
			result[i] = item[0];
		}

		return result;
	}
	/// <summary>
	/// Looks up by setKeyIndex, not by position; returns -1 when absent.
	/// </summary>
	public static int GetGoodsListID(int uid) {
		for (int i = 0;i < Win.MENU_ARM.Count;i ++ ) {
			Arm arm = (Arm)Win.MENU_ARM[i];
			if (arm.setKeyIndex == uid) {
				return i;
			}
		}

		return - 1;
	}
	/// <summary>
	/// Type 0 restores hp and mp (flat first, then a percent of the current maximum), clamps them,
	/// then permanently raises maxima and boosts, capping critical at 60 and dodge at 30. Example:
	/// maxHp 200, hpRestore 20, hpRestorePercent 10 heals 40. Type 1 equips into arm.slot. Types 2
	/// and 3 do nothing.
	/// </summary>
	public static void UseGoods(Plays player, Arm arm) {
		switch (arm.type) {
		case 0:
			player.hp += arm.hpRestore;
			player.mp += arm.mpRestore;
			player.hp += player.maxHp * arm.hpRestorePercent / 100;
			player.mp += player.maxMp * arm.mpRestorePercent / 100;
			// Clamping happens before maxHp rises, so the restore is capped by the old maximum.
			if (player.hp > player.maxHp) {
				player.hp = player.maxHp;
			}

			if (player.mp > player.maxMp) {
				player.mp = player.maxMp;
			}

			player.maxHp += arm.maxHp;
			player.maxMp += arm.maxMp;
			player.attackPower += arm.attackUp;
			player.defendPower += arm.defenseUp;
			player.powerRate += arm.critical;
			player.passRate += arm.dodge;
			if (player.powerRate > 60) {
				player.powerRate = 60;
			}

			if (player.passRate > 30) {
				player.passRate = 30;
			}

			break;
		case 1:
			int slotIndex = arm.slot;
			RoleData role = RoleData.GetRoleData(RoleData.selectedRole);
			if (role.equipment[slotIndex] == null) {
				role.equipment[slotIndex] = arm;
				ArmData(player, arm, 0);
			} else {
				// For an occupied slot, the old item goes back to the inventory and its stats are
				// subtracted before the new item's stats are added, so the totals count only the
				// equipped item.
				AddGoods(role.equipment[slotIndex]);
				ArmData(player, role.equipment[slotIndex], - 1);
				role.equipment[slotIndex] = arm;
				ArmData(player, arm, 0);
			}

			TransRoleArm(player, arm);
			break;
		case 2:
			break;
		case 3:
			break;
		}
	}
	/// <summary>
	/// A null item selects model 1; an item with modelId 0 or less changes nothing.
	/// </summary>
	public static void TransRoleArm(Plays player, Arm arm) {
		if (arm == null) {
			TransRoleArm(player, 1);
		}

		else if (arm.modelId > 0) {
			TransRoleArm(player, arm.modelId);
		}
	}
	public static void TransRoleArm(Plays player, int modelId) {
	}
	/// <summary>
	/// Consumes one from the stack at index and removes the entry when its count reaches 0;
	/// out-of-range indices and counts already at 0 are ignored.
	/// </summary>
	public static void MudGoods(int index) {
		if (index < 0 || index >= Win.MENU_ARM.Count) {
			return;
		}

		Arm arm = (Arm)Win.MENU_ARM[index];
		if (arm.count > 0) {
			arm.count -- ;
			if (arm.count <= 0) {
				Win.MENU_ARM.RemoveAt(index);
			}
		}
	}
	/// <summary>
	/// Builds the item through the one-argument constructor, so a type 1 id rolls fresh random
	/// properties whose stats may differ from an owned copy.
	/// </summary>
	public static void ArmData(Plays player, int armId, int mode) {
		Arm arm = new Arm(armId);
		ArmData(player, arm, mode);
	}
	/// <summary>
	/// A mode of 0 or more adds the item's stats to the player and to the shared totals; a negative
	/// mode subtracts them. Only removal clamps hp and mp to the lowered maxima.
	/// </summary>
	public static void ArmData(Plays player, Arm arm, int mode) {
		if (mode >= 0) {
			player.maxHp += arm.maxHp;
			player.maxMp += arm.maxMp;
			player.powerRate += arm.critical;
			player.passRate += arm.dodge;
			player.attackPower += arm.attack;
			player.defendPower += arm.defense;
			player.magicPower += arm.magic;
			if (arm.effectRate > 0) {
				equipEffectRate = arm.effectRate;
				equipEffectState = arm.effectState;
			}

			moneyBonus += arm.specialA;
		specialBTotal += arm.specialB;
		} else {
			player.maxHp -= arm.maxHp;
			player.maxMp -= arm.maxMp;
			player.powerRate -= arm.critical;
			player.passRate -= arm.dodge;
			player.attackPower -= arm.attack;
			player.defendPower -= arm.defense;
			player.magicPower -= arm.magic;
			if (arm.effectRate > 0) {
				equipEffectRate = 0;
				equipEffectState = 0;
			}

			moneyBonus -= arm.specialA;
			specialBTotal -= arm.specialB;
			if (player.hp > player.maxHp) {
				player.hp = player.maxHp;
			}

			if (player.mp > player.maxMp) {
				player.mp = player.maxMp;
			}
		}
	}
	/// <summary>
	/// An amount of 0 or less adds one item. Each item is built separately, so type 1 items roll
	/// their own properties.
	/// </summary>
	public static void AddGoods(int armId, int amount, String props, String gems) {
		if (amount <= 0) {
			amount = 1;
		}

		for (int i = 0;i < amount;i ++ ) {
			AddGoods(armId, props, gems);
		}
	}
	public static void AddGoods(int armId, int amount) {
		if (amount <= 0) {
			amount = 1;
		}

		for (int i = 0;i < amount;i ++ ) {
			AddGoods(armId);
		}
	}
	/// <summary>
	/// props is "id-value" pairs joined by '+'; for example "4-20+5-10" adds 20 attack and 10
	/// defense, appended after any rolled properties. gems is gem ids joined by '+'. It replaces
	/// the rolled holes with exactly one hole per gem, filled in order, and sets quality to the gem
	/// count.
	/// </summary>
	public static void AddGoods(int armId, String props, String gems) {
		Arm arm = new Arm(armId);
		if (props != null && props.Length > 0) {
			String[] propParts = Win.GetStrings(props, '+');
			for (int i = 0;i < propParts.Length;i ++ ) {
				String[] pair = Win.GetStrings(propParts[i], '-');
				int propId = Win.ToInt(pair[0]);
				int value = Win.ToInt(pair[1]);
				arm.GoodsAddPro(propId, value);
			}
		}

		if (gems != null && gems.Length > 0) {
			String[] gemParts = Win.GetStrings(gems, '+');
			arm.holeCount = gemParts.Length;
			arm.holes = new int[arm.holeCount];
			arm.quality = arm.holeCount;
			for (int i = 0;i < gemParts.Length;i ++ ) {
				int gemId = Win.ToInt(gemParts[i]);
				arm.GoodsAddList(gemId);
			}
		}

		AddGoods(arm);
	}
	public static void AddGoods(int armId) {
		Arm arm = new Arm(armId);
		AddGoods(arm);
	}
	/// <summary>
	/// Counts entries, not stacked items.
	/// </summary>
	public static bool IsGoodsFull() {
		if (Win.MENU_ARM.Count >= goodsCapacity) {
			return true;
		}

		return false;
	}
	public static int IsGoodsNullNum() {
		return goodsCapacity - Win.MENU_ARM.Count;
	}
	/// <summary>
	/// Combines combineCount of the material at index into one combineTarget item. It checks the
	/// recipe, the stack size and for a free entry before consuming anything, and shows a message
	/// on each failure.
	/// </summary>
	public static void SubGoods(Arm material, int index) {
		if (material.combineTarget == 0) {
			Win.ShowMessage("不可合成");
			return;
		}

		if (material.count < material.combineCount) {
			Win.ShowMessage("材料数量缺少" + (material.combineCount - material.count) +
				"个");
			return;
		}

		if (IsGoodsNullNum() <= 0) {
			Win.ShowMessage("空间不足");
			return;
		}

		int i;
		for (i = 0;i < material.combineCount;i ++ ) {
			MudGoods(index);
		}

		Arm result = new Arm(material.combineTarget);
		AddGoods(result);
		Win.ShowMessage("成功合成:" + result.name);
	}
	/// <summary>
	/// If an entry with the same id exists and the new item is stackable (maxStack above 1), that
	/// entry's count rises by one whatever newArm.count holds, with no check against maxStack.
	/// Otherwise the item is appended with a count of at least 1.
	/// </summary>
	public static void AddGoods(Arm newArm) {
		bool addNew = true;
		for (int i = 0;i < Win.MENU_ARM.Count;i ++ ) {
			Arm arm = (Arm)Win.MENU_ARM[i];
			if (arm.id == newArm.id && newArm.maxStack > 1) {
				arm.count ++ ;
				addNew = false;
				break;
			}
		}

		if (addNew) {
			if (newArm.count <= 0) {
				newArm.count = 1;
			}

			Win.MENU_ARM.Add(newArm);
		}
	}
	/// <summary>
	/// Bubble sort by id, ascending. It swaps only on strictly greater, so entries with equal ids
	/// keep their order. Then each item's stats are rebuilt from its base row and bonuses.
	/// </summary>
	public static void GoodsUpdata() {
		if (Win.MENU_ARM.Count > 1) {
			Arm first = null;
			Arm second = null;
			Arm swap = null;
			for (int pass = 0;pass < Win.MENU_ARM.Count;pass ++ ) {
				for (int i = 0;i < Win.MENU_ARM.Count - 1;i ++ ) {
					first = (Arm)Win.MENU_ARM[i];
					second = (Arm)Win.MENU_ARM[i + 1];
					if (first.id > second.id) {
						swap = first;
						Win.MENU_ARM[i] = second;
						Win.MENU_ARM[i + 1] = swap;
					}
				}
			}

			// Rebuild after sorting; running UpdataBase before Updata keeps bonuses from being
			// counted twice.
			for (int i = 0;i < Win.MENU_ARM.Count;i ++ ) {
				Arm arm = (Arm)Win.MENU_ARM[i];
				arm.UpdataBase(arm.id);
				arm.Updata();
			}
		}
	}
}
}
