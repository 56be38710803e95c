"""Data the start needs: the ten .dat tables of the boot script's public-pic kind 5, the touch
pad, title, loading screen, menu/HUD art, number fonts, box frames, scroll parts, characters,
particles, sounds. Art is blank placeholders of the right size. Scripts (.ms) are text assets
written by hand beside these files."""
from mkres import Z, act, auto_widths, dat, hud_button, item_rect, png, wav


def table(name, rows, index=None, labels=None):
    dat(name, auto_widths(rows), rows, index, labels)


def sprite(name, w, h, mods=1, acts=1, dx=0, dy=0):
    """w x h modules side by side, one frame per module, action i shows module i % mods."""
    png(name, w * mods, h)
    act(name, [name + ".png"], [(i * w, 0, w, h, 0) for i in range(mods)],
        [(Z, Z, [(i, dx, dy, 0)]) for i in range(mods)], [[i % mods] for i in range(acts)])


# --- tables (row = id) ---
table("role", [  # id type level maxHp maxMp attack defence speed magic
    [0, 0, 1, 100, 50, 10, 5, 6, 5],
    [1, 2, 1, 50, 0, 0, 0, 2, 0],
    [2, 1, 1, 30, 0, 6, 2, 3, 0],
    [3, 1, 5, 300, 50, 15, 8, 3, 10],
    [4, 2, 1, 50, 0, 0, 0, 2, 0]],
    [["勇者", "hero", "hero"], ["村民", "npc1", "npc1"], ["小怪", "enemy1", "-"], ["首领", "boss1", "-"], ["商人", "npc1", "npc2"]])

# labels (GetItemName) of items and skills are numbered column + 1, of achievements column + 2
STATES = "无 眩晕 中毒 燃烧 破甲 虚弱 诅咒 迟缓 冰冻 混乱 石化 流血 无敌 隐身 减速 狂暴 坚守 麻痹 沉默 怒气".split()
COLORS = {2: (0, 200, 0), 3: (255, 80, 0), 8: (80, 160, 255), 11: (200, 0, 0), 15: (255, 0, 0), 19: (255, 0, 0)}
FLAGS = {1: (1, 0, 1, 1), 8: (0, 1, 0, 0), 10: (0, 1, 0, 0), 17: (1, 0, 1, 0), 18: (0, 0, 1, 0)}
# 0 id 1 accuracy 2 time 3 tick 4 defence% 5 slow 6 damage/tick 7 icon 8 mp 9 end icon 10 attack% 11 end time
# 12 icon offset 13-16 no move/frozen/no attack/no AI 17 - 18 alpha 19-21 rgb 22 exp 23 gold
table("state", [[i, 100, 100, 10, 150 if i == 16 else 100, 2 if i in (14, 17) else 0, 5 if i in (2, 3, 11) else 0,
                 0, 0, 0, 150 if i in (15, 19) else 100, 0, 0, *FLAGS.get(i, (0, 0, 0, 0)), 0, 100,
                 *COLORS.get(i, (0, 0, 0)), 0, 0] for i in range(len(STATES))],
      [[s, s + "状态"] for s in STATES])

ITEM_LABELS = ("编号 类型 子类 职业 部位 等级 生命% 法力% 生命 法力 攻击+ 防御+ 生命上限 法力上限 暴击 闪避 攻击 防御 "
               "特A 特B 魔法 价格 堆叠 模型 个可合成 图标 合成目标 几率 状态 成长").split()


def item(i, type_, sub, slot, price, stack, **v):
    row = [i, type_, sub, -1, slot, 1] + [0] * 24
    for k, x in v.items():
        row[ITEM_LABELS.index(k)] = x
    row[21], row[22], row[25] = price, stack, i
    return row


table("item", [
    item(0, 0, 0, 0, 20, 99, 生命=50),
    item(1, 0, 1, 0, 20, 99, 法力=30),
    item(2, 1, 0, 0, 100, 1, 攻击=10),
    item(3, 1, 1, 1, 80, 1, 防御=5, 闪避=10),
    item(4, 2, 0, 0, 5, 99, 个可合成=3, 合成目标=5),
    item(5, 2, 0, 0, 30, 99),
    item(6, 3, 0, 0, 50, 99, 生命上限=20, 攻击=2)],
    [["小血瓶", "恢复50点生命"], ["小蓝瓶", "恢复30点法力"], ["铁剑", "普通的剑"], ["皮甲", "普通的护甲"],
     ["铁矿", "矿石"], ["精铁", "锻造材料"], ["红宝石", "镶嵌后生命和攻击提升"]], ["名称"] + ITEM_LABELS)

table("skill", [  # id reqLv img cd costBase mp stamina(also attack% a level) cdDrop mpDrop spAct effect icon upPrice learnPrice maxLv
    [0, 1, 0, 36, 10, 10, 20, 1, 1, 100, 0, 0, 100, 50, 5],
    [1, 2, 1, 54, 20, 15, 20, 2, 1, 101, 0, 1, 200, 100, 5],
    [2, 3, 2, 90, 30, 20, 20, 2, 1, 102, 0, 2, 300, 150, 5]],
    [["火球", "发出一个火球"], ["旋风斩", "攻击周围的敌人"], ["雷击", "召唤雷电"]],
    "名称 编号 等级 图标 冷却 基数 法力 体力 冷却减 法力减 动作 效果 图标 升级价 学习价 最高级".split())

table("mission", [  # id group target count value bound repeat prop money exp skillPoints
    [0, 0, 2, 3, 0, 0, 0, 0, 100, 50, 1],
    [1, 0, 3, 1, 0, 0, 0, 0, 500, 200, 2]],
    [["清除小怪", "去村外打倒3只小怪", "金钱100 经验50"], ["击败首领", "打倒村外的首领", "金钱500 经验200"]])


# 0 id 1 fall frames 2 knock-back frames 3 hit pause 4 direction 5 push 6 hit lock 7 hurt frames 8 attacker stop
# 9 target state 10 follow-up state 11 kind 12 fn (0 hero side, 1 enemies) 13 lift 14 grab 15 status % 16 status
# 17 power 18 lift frames; index: hit sound (a boot.ms 011 name), detail
table("attack", [[0, 5, 4, 2, -1, 4, 6, 3, 1, 2, 3, 0, 1, 0, 0, 0, 0, 10, 0], [1, 5, 4, 2, -1, 4, 8, 3, 1, 2, 3, 0, 0, 0, 0, 0, 0, 6, 0],
                 [2, 5, 4, 2, -1, 6, 8, 3, 2, 4, 0, 0, 1, 12, 0, 50, 3, 20, 3], [3, 5, 4, 2, -1, 6, 8, 3, 2, 4, 0, 0, 1, 12, 0, 0, 0, 15, 3],
                 [4, 5, 4, 2, -1, 6, 8, 3, 2, 4, 0, 0, 1, 12, 0, 50, 17, 25, 3], [5, 5, 4, 3, -1, 8, 8, 4, 2, 4, 0, 0, 0, 10, 0, 30, 2, 15, 3]],
      [["打击", "挥剑"], ["打击", "小怪的撞击"], ["打击", "火球术"], ["打击", "旋风斩"], ["打击", "雷击"], ["打击", "首领的重击"]])


def achieve(i, type_, col, value, money, exp_):
    row = [i, type_] + [0] * 16
    row[col] = value
    if type_ == 2:
        row[6] = 1
    row[14], row[15], row[16], row[17] = money, exp_, 1, 10
    return row


table("achieve", [achieve(0, 0, 3, 2, 50, 20), achieve(1, 1, 4, 1000, 100, 50),
                  achieve(2, 2, 5, 10, 200, 100), achieve(3, 4, 9, 20, 200, 100)],
      [["初出茅庐", "勇者升到2级", "0,1"], ["小有积蓄", "拥有1000金钱", "0,2"],
       ["怪物猎人", "打倒10只怪物", "1,2"], ["技能达人", "使用技能20次", "1,3"]],
      ["编号"] * 16 + ["金钱+", "经验+", "技能点+", "成就点+"])

# id, roll below (of 1000), min props, max props, holes (Arm.AddPro rolls 0 to holes - 1)
table("quality", [[0, 1000, 0, 1, 0], [1, 500, 1, 2, 2], [2, 200, 1, 3, 2], [3, 50, 2, 3, 3], [4, 10, 2, 4, 4]])
table("prop", [[i, 50, 10, 0, 0] for i in range(10)])
table("exp", [[lv, 30 * lv * lv] for lv in range(10)])

# --- characters: 48x64 modules stand/walk/hurt/attack; actions 0 stand 1 walk 2 hurt 3 hurt2
# 4 fly 5 lie 6 fall 7 attack 8/9 skills; box A = attack box, box B = body box (feet at 0,0) ---
BODY = (-16, -60, 32, 60)
for pic in ("hero", "npc1", "enemy1", "boss1"):
    png(pic, 192, 64)
    act(pic, [pic + ".png"], [(i * 48, 0, 48, 64, 0) for i in range(4)],
        [(Z, BODY, [(0, -24, -64, 0)]), (Z, BODY, [(1, -24, -64, 0)]), (Z, BODY, [(2, -24, -64, 0)]),
         ((8, -50, 40, 30), BODY, [(3, -24, -64, 0)]), (Z, (-30, -20, 60, 20), [(2, -32, -48, 5)])],
        [[0], [0, 1], [2], [2], [4], [4], [4], [0, 3, 3], [3, 3], [3, 3]])


# --- touch pad (TouchGame: drawn at the screen centre; frame 0 items are the buttons in the
# order TouchGame.touch reads them; frame 4 items are the title entries for TruchMain) ---
TITLE = ["新游戏", "继续游戏", "帮助", "声音开关", "退出"]
TX, TY, TW, TH = 300, 200, 200, 40
OFF = ("-", "", 0, (-1000, -1000, 0, 0))
png("touchui", 256, 256)
act("touchui", ["touchui.png"], [(0, 0, 160, 160, 0), (160, 0, 64, 64, 0), (160, 64, 80, 80, 0), (0, 160, 60, 60, 0)],
    [(Z, Z, [(0, -370, 50, 0)]),
     (Z, Z, [(2, 280, 120, 0)] + [(3, x - 400, y - 240, 0) for x, y in ((560, 400), (590, 300), (690, 250))] + [(3, 330, -230, 0)]),
     (Z, Z, [(3, 330, -230, 0)]),
     (Z, Z, [(1, -32, -32, 0)]),
     (Z, Z, [])],
    [[0], [1], [2], [4], [3]],
    {0: [item_rect("摇杆", "touch", 0, 0, 240, 320, 240)] +
        [item_rect("技能%d" % (k + 1), str(k), 9, x, y, 60, 60) for k, (x, y) in
         enumerate(((560, 400), (590, 300), (690, 250), (480, 410), (400, 410), (320, 410)))] +
        [item_rect("攻击", "", 0, 680, 360, 100, 100), OFF, OFF, OFF, item_rect("怒气", "", 0, 730, 10, 60, 60)],
     4: [item_rect("t%d" % (i + 1), "", 0, TX, TY + 50 * i, TW, TH) for i in range(len(TITLE))]})

# --- title menu (a Menu at 0,0 is centred: pieces and items are relative to the screen centre);
# action n (1..5) = entry n selected, action 0 = entry 1 ---
png("title", 800, 480)
act("title", ["title.png"], [(0, 0, 800, 480, 0)], [(Z, Z, [(0, -400, -240, 0)])] * len(TITLE),
    [[0]] + [[i] for i in range(len(TITLE))],
    {i: [item_rect("标题", "勇者", 12, 200, 60, 400, 60), item_rect("光标", "2376C4", 1, TX, TY + 50 * i, TW, TH),
         item_rect("箭头", "▶", 12, TX - 40, TY + 50 * i, 40, TH)] +
        [item_rect("项%d" % (j + 1), t, 12, TX, TY + 50 * j, TW, TH) for j, t in enumerate(TITLE)] for i in range(len(TITLE))})

# --- loading screen (mode 5) ---
png("load", 800, 480)
act("load", ["load.png"], [(0, 0, 800, 480, 0)], [(Z, Z, [(0, 0, 0, 0)])], [[0]],
    {0: [("载入中 ", "load", 3, (300, 380, 200, 30)), ("提示", "loadtxt", 3, (50, 420, 700, 30))]})

# --- public pics: kind 1 menu art, 3 number fonts, 4 Img + FloorSn, 6 scroll parts + role, 8 box frames ---
NINE = [(x * 8, y * 8, 8, 8, 0) for y in range(3) for x in range(3)]
for n in ("menu", "frame0", "frame1", "frame2"):
    png(n, 24, 24)
    act(n, [n + ".png"], NINE, [(Z, Z, [(i, 0, 0, 0)]) for i in range(9)], [[i] for i in range(9)])
png("bg", 800, 480)
png("bottom", 800, 60)
sprite("head", 64, 64, 4, 4)
for n, w in (("num0", 12), ("num1", 16), ("num2", 10)):
    png(n, 10 * w, w + 4)
png("img", 64, 64)
sprite("floor", 32, 32)
sprite("scroll", 8, 32)
sprite("scrollbk", 8, 200)
sprite("scrolldn", 16, 16)
sprite("scrollup", 16, 16)
sprite("role", 48, 64, 4, 4, -24, -64)
# engine sheets with no public-pic kind (loaded by Win.Init): HUD bars/pointer, icons, shadow
sprite("ui", 32, 16, 12, 2)
sprite("icon", 32, 32, 16, 16)
sprite("shadow", 40, 12, 1, 1, -20, -6)
# particles (Praticle: /cz actions 0-3, /sji up to 16, /lizi 0-3 and item/money modules)
for n in ("cz", "sji", "lizi"):
    sprite(n, 16, 16, 16, 17, -8, -8)
sprite("ahelp", 64, 64, 4, 4, -32, -32)
# HUD save button (boot overlay; a tap runs savebtn.ms entry 100)
hud_button("savebtn", [("保存", "保存", 12, (0, 0, 80, 40))])
png("ys10", 64, 64)
for n in ("s_btn", "s_hu", "s_hit", "bgm1", "bgm2", "bgm3"):
    wav(n)
