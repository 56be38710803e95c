"""Fight and skill data (Win.Fight.cs): the skill menu "skill" (skills grid 技能菜单, bag grid,
six quick slots, run by skill.ms: 048 = Win.SkillMenu), the HUD skill button with the MP number,
the hero's skill script (entries = the skills' spAct), the game-over scene, the damage fonts
num3/num4 and the mark strips mark0-2 (NumImage 3-7)."""
from mkres import grid, hud_button, item_rect as r, menu, menu_ms, png, write

items = [grid("技能菜单", "set", 3, 8, 40, 70), grid("物品", "arm", 4, 8, 40, 200)]
for i in range(6):
    items += [r("x", "405060", 1, 380 + 60 * i, 70, 40, 40), r("槽%d" % (i + 1), str(i), 9, 380 + 60 * i, 70, 40, 40)]
menu("skill", "技能", items + [r("说明", "", 3, 380, 130, 380, 250), r("金钱", "", 12, 380, 400, 180, 40),
                         r("技能点", "", 12, 570, 400, 180, 40)], ["升级", "清空", "关闭"])
menu_ms("skill", 48)

hud_button("skillbtn", [("技能", "技能", 12, (0, 0, 80, 40)), ("法力", "mp", 2, (30, 42, 50, 16))])
write("skillbtn_ms.bytes", "001,100\n048,0\n".encode())

# hero skills: spAct 100-102 (above 99: Plays.GetAttack adds the skill level bonus) play action 8/9
# with attack rows 2-4 (the action ends in Win.RunFight)
write("hero_ms.bytes", "001,100\n025,-1,8,-1,2\n002\n001,101\n025,-1,9,-1,3\n002\n001,102\n025,-1,8,-1,4\n002\n".encode())

write("over_ms.bytes", ("009,18\n051,背景1\n033,胜败乃兵家常事|请重新来过,40\n030,勇者,我……还不能倒下……,0\n"
                        "023,-1\n014,1\n015,title,title,0,0\n").encode())

for n, w in (("num3", 14), ("num4", 18), ("mark0", 16), ("mark1", 24), ("mark2", 16)):
    png(n, 10 * w, w + 4)
