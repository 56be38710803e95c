"""Item menus (Win.Items.cs): bag, shop, quest and achievement script menus drawn at the screen
centre (items given in screen pixels), all run by items.ms (047 = Win.ItemMenu); the grid cell
skin; the HUD bag button (tap: 046). Buttons are centred texts whose name is the command."""
from mkres import act, png, write

Z = (0, 0, 0, 0)


def r(name, data, link, x, y, w, h):
    return (name, data, link, (x - 400, y - 240, w, h))


def button(name, x, y, w=90, h=40):
    return [r("x", "34507A", 1, x, y, w, h), r(name, name, 12, x, y, w, h)]


def grid(name, kind, rows, cols, x, y):
    # x,y,w,h,kind,showCount,cursor,skin,lines,cols,extraValue,extraText,cursorModule
    return r(name, "%d,%d,36,36,%s,%d,0,cell,2,2,-1,-,1" % (rows, cols, kind, rows), 6, x, y, cols * 36, rows * 36)


def menu(name, title, items, buttons):
    png(name, 760, 440)
    items = [r("x", "18202E", 1, 20, 20, 760, 440), r("x", title, 12, 20, 25, 760, 30)] + items
    for i, b in enumerate(buttons):
        items += button(b, 40 + i * 105, 400)
    act(name, [name + ".png"], [(0, 0, 760, 440, 0)], [(Z, Z, [(0, -380, -220, 0)])], [[0]], {0: items})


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

write("items_ms.bytes", "".join("001,%d\n047,%d\n" % (e, k) for e, k in
                                ((1, 1), (2, 2), (3, 3), (4, 4), (5, 5), (7, 7), (10, 7), (100, 100))).encode())

# grid skin: module 0 cell, module 1 cursor (action 1)
png("cell", 72, 36)
act("cell", ["cell.png"], [(0, 0, 36, 36, 0), (36, 0, 36, 36, 0)],
    [(Z, Z, [(0, 0, 0, 0)]), (Z, Z, [(1, 0, 0, 0)])], [[0], [1]])

# HUD bag button (GameUI overlay, items relative to its position)
png("bagbtn", 80, 40)
act("bagbtn", ["bagbtn.png"], [(0, 0, 80, 40, 0)], [(Z, Z, [(0, 0, 0, 0)])], [[0]],
    {0: [("背包", "背包", 12, (0, 0, 80, 40))]})
write("bagbtn_ms.bytes", "001,100\n046\n".encode())
