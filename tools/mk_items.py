"""Item menus (Win.Items.cs): bag, shop, quest and achievement script menus drawn at the screen
centre (items given in screen pixels), all run by items.ms (047 = Win.ItemMenu); the grid cell
skin; the HUD bag button (tap: 046). Buttons are centred texts whose name is the command."""
from mkres import Z, act, grid, hud_button, item_rect as r, menu, menu_ms, png, write

menu("bag", "背包", [grid("格子", "arm", 7, 8, 40, 70)] +
     [x for i, s in enumerate("武器 衣服 法宝".split())
      for x in (r("x", "405060", 1, 350 + 50 * i, 70, 36, 36), r(s, str(i), 7, 350 + 50 * i, 70, 36, 36))] +
     [r("属性", "", 12, 350, 115, 410, 30), r("金钱", "", 12, 350, 145, 410, 30), r("说明", "", 3, 350, 180, 410, 200)],
     "使用 合成 镶嵌 强化 任务 成就 关闭".split())
menu("shop", "商店", [grid("商品", "buy", 4, 4, 40, 70), grid("背包", "arm", 7, 8, 200, 70),
                    r("金钱", "", 12, 510, 70, 250, 30), r("说明", "", 3, 510, 105, 250, 280)],
     "购买 出售 关闭".split())
menu("quest", "任务", [r("任务菜单", "任务,4,30,-", 10, 40, 70, 300, 120), r("说明", "", 3, 360, 70, 400, 300)],
     ["关闭"])
menu("record", "成就", [r("成就菜单", "成就,4,30,-", 10, 40, 70, 300, 120), r("说明", "", 3, 360, 70, 400, 120),
                      r("统计", "Z统计,ach", 0, 360, 200, 400, 190)],
     "领取 关闭".split())

menu_ms("items", 47)

# grid skin: module 0 cell, module 1 cursor (action 1)
png("cell", 72, 36)
act("cell", ["cell.png"], [(0, 0, 36, 36, 0), (36, 0, 36, 36, 0)],
    [(Z, Z, [(0, 0, 0, 0)]), (Z, Z, [(1, 0, 0, 0)])], [[0], [1]])

# HUD bag button (GameUI overlay, items relative to its position)
hud_button("bagbtn", [("背包", "背包", 12, (0, 0, 80, 40))])
write("bagbtn_ms.bytes", "001,100\n046\n".encode())
