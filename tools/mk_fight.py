"""Fight and skill data (Win.Fight.cs): the skill menu "skill" (skills grid 技能菜单, bag grid,
six quick slots, run by skill.ms: 048 = Win.SkillMenu), the HUD skill button with the MP number,
the play HUD (HP/MP/rage bars, boss name),
the hero's skill script (entries = the skills' spAct), the game-over scene, the damage fonts
num3/num4 and the mark strips mark0-2 (NumImage 3-7)."""
from mkres import Z, act, grid, hud_button, item_rect as r, menu, menu_ms, png, write

items = [grid("技能菜单", "set", 3, 8, 40, 70), grid("物品", "arm", 4, 8, 40, 200)]
for i in range(6):
    items += [r("x", "405060", 1, 380 + 60 * i, 70, 40, 40), r("槽%d" % (i + 1), str(i), 9, 380 + 60 * i, 70, 40, 40)]
menu("skill", "技能", items + [r("说明", "", 3, 380, 130, 380, 250), r("金钱", "", 12, 380, 400, 180, 40),
                         r("技能点", "", 12, 570, 400, 180, 40)], ["升级", "清空", "关闭"])
menu_ms("skill", 48)

hud_button("skillbtn", [("技能", "技能", 12, (0, 0, 80, 40)), ("法力", "mp", 2, (30, 42, 50, 16))])
write("skillbtn_ms.bytes", "001,100\n048,0\n".encode())

# play HUD (boot overlay 93 at 0,0, items in screen pixels): the hero's HP, MP and rage gauge as
# bars (item type 13 "module,value,max", modules 0-2) over bar backs (module 3), and the name of
# the boss last hit (type 3 bossname)
BARS = [("生命", "hp", "maxhp"), ("法力", "mp", "maxmp"), ("怒气", "rage", "100")]
png("hud", 150, 40)
hud = []
for i, (name, value, top) in enumerate(BARS):
    hud += [(name, name, 12, (10, 10 + 18 * i, 40, 16)), (name + "条", "%d,%s,%s" % (i, value, top), 13, (56, 13 + 18 * i, 150, 10))]
act("hud", ["hud.png"], [(0, 10 * i, 150, 10, 0) for i in range(4)],
    [(Z, Z, [(3, 56, 13 + 18 * i, 0) for i in range(3)])], [[0]], {0: hud + [("首领", "bossname", 3, (250, 14, 200, 24))]})

# hero skills: spAct 100-102 (above 99: Plays.GetAttack adds the skill level bonus) play action 8/9
# with attack rows 2-4 (the action ends in Win.RunFight)
write("hero_ms.bytes", "001,100\n025,-1,8,-1,2\n002\n001,101\n025,-1,9,-1,3\n002\n001,102\n025,-1,8,-1,4\n002\n".encode())

write("over_ms.bytes", ("009,18\n051,背景1\n051,背景3\n033,胜败乃兵家常事|请重新来过,40\n030,勇者,我……还不能倒下……,0\n"
                        "023,-1\n014,1\n015,title,title,0,0\n").encode())

for n, w in (("num3", 14), ("num4", 18), ("mark0", 16), ("mark1", 24), ("mark2", 16)):
    png(n, 10 * w, w + 4)
