"""Writers for the game's data files in Assets/Resources: blank PNG placeholders, .act
sprite files (ActData's layout) and .dat tables (FinalData's layout). The mk_*.py scripts
beside this file describe each file and call these."""
import os, struct, zlib

OUT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "Assets", "Resources")


def res_name(path):
    """GameMain.LoadRes: the text after the last '/', every '.' turned into '_'."""
    return path.rsplit("/", 1)[-1].replace(".", "_")


def write(name, data):
    os.makedirs(OUT, exist_ok=True)
    with open(os.path.join(OUT, name), "wb") as f:
        f.write(data)


def png(name, w, h):
    """A blank (transparent) w x h PNG; art is missing, only its size matters."""
    def chunk(tag, body):
        return struct.pack(">I", len(body)) + tag + body + struct.pack(">I", zlib.crc32(tag + body))
    raw = b"".join(b"\0" + b"\0" * (w * 4) for _ in range(h))
    data = b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", w, h, 8, 6, 0, 0, 0))
    data += chunk(b"IDAT", zlib.compress(raw)) + chunk(b"IEND", b"")
    write(name + ".png", data)


def utf(s):
    b = s.encode("utf-8")
    return struct.pack(">H", len(b)) + b


def act(name, images, modules, frames, actions, menus=None):
    """A v3 .act file saved as the asset name LoadRes asks for (name.act -> name_act.bytes).
    modules: (x, y, w, h, img); frames: (boxA, boxB, pieces) with boxes (x, y, w, h) and
    pieces (module, dx, dy, transform); actions: lists of frame indexes;
    menus: {frame: [(name, detail, link, (x, y, w, h))]}."""
    d = b"LXA3" + utf("") + struct.pack(">h", len(images)) + b"".join(utf(i) for i in images)
    d += struct.pack(">h", len(modules))
    for x, y, w, h, img in modules:
        d += struct.pack(">hhhhb", x, y, w, h, img)
    d += struct.pack(">h", len(frames))
    for a, b, pieces in frames:
        d += struct.pack(">h", len(pieces)) + struct.pack(">hhhh", *a) + struct.pack(">hhhh", *b)
        for m, dx, dy, t in pieces:
            d += struct.pack(">hhhhhhhbi", m, dx, dy, t, 0, 0, 0, 100, 0)
    d += struct.pack(">h", len(actions))
    for fr in actions:
        d += struct.pack(">h", len(fr)) + b"".join(struct.pack(">h", f) for f in fr)
    for i in range(len(frames)):
        items = (menus or {}).get(i, [])
        d += struct.pack(">h", len(items))
        for n, detail, link, r in items:
            d += utf(n) + utf(detail) + struct.pack(">h", link) + struct.pack(">hhhh", *r)
            d += struct.pack(">hhhh", 0, 0, 0, 0)
    write(res_name(name + ".act") + ".bytes", d)


def dat(name, widths, rows, index=None, labels=None):
    """A .dat table: rows of stored numbers (widths 1, 2 or 4 per column) and, per row,
    its index texts (name, picture, ...), written ';'-separated row after row."""
    k = len(index[0]) if index else 0
    d = struct.pack(">HHB", len(widths) + k, len(rows), len(widths)) + bytes(widths)
    for r in rows:
        for w, v in zip(widths, r):
            d += struct.pack({1: ">b", 2: ">H", 4: ">i"}[w], v)
    d += b"\0\0"
    if index:
        d += ";".join(";".join(r) for r in index).encode("utf-8")
        if labels:
            d += ("^" + ";".join(labels)).encode("utf-8")
    write(res_name(name + ".dat") + ".bytes", d)


def wav(name, ms=100):
    """A short silent 8 kHz mono 16-bit WAV (sounds are placeholders too)."""
    n = 8 * ms * 2
    write(name + ".wav", b"RIFF" + struct.pack("<I", 36 + n) + b"WAVEfmt " +
          struct.pack("<IHHIIHH", 16, 1, 1, 8000, 16000, 2, 16) + b"data" + struct.pack("<I", n) + b"\0" * n)


def auto_widths(rows):
    """Narrowest FinalData width per column: 1 for -128..127, 2 for 0..65535, else 4."""
    ws = []
    for col in zip(*rows):
        lo, hi = min(col), max(col)
        ws.append(1 if -128 <= lo and hi <= 127 else 2 if lo >= 0 and hi <= 65535 else 4)
    return ws


# --- menus (a Menu at 0,0 is centred: items are stored relative to the screen centre) ---
Z = (0, 0, 0, 0)


def item_rect(name, data, link, x, y, w, h):
    """A menu item whose rectangle is given in screen pixels, stored relative to the centre."""
    return (name, data, link, (x - 400, y - 240, w, h))


def button(name, x, y, w=90, h=40):
    """A box and its centred text; the name is the command."""
    return [item_rect("x", "34507A", 1, x, y, w, h), item_rect(name, name, 12, x, y, w, h)]


def grid(name, kind, rows, cols, x, y):
    """An icon grid (item type 6) of 36-pixel cells in the "cell" skin; its data is
    rows,cols,cell w,cell h,kind,visible rows,cell module,skin,margin x,margin y,lock,-,cursor action."""
    return item_rect(name, "%d,%d,36,36,%s,%d,0,cell,2,2,-1,-,1" % (rows, cols, kind, rows), 6, x, y, cols * 36, rows * 36)


def menu(name, title, items, buttons):
    """A 760 x 440 script menu: background, title, the items, then a row of buttons."""
    png(name, 760, 440)
    items = [item_rect("x", "18202E", 1, 20, 20, 760, 440), item_rect("x", title, 12, 20, 25, 760, 30)] + items
    for i, b in enumerate(buttons):
        items += button(b, 40 + i * 105, 400)
    act(name, [name + ".png"], [(0, 0, 760, 440, 0)], [(Z, Z, [(0, -380, -220, 0)])], [[0]], {0: items})


def menu_ms(name, code):
    """A menu's script: entries 1-5 and 7 (keys), 10 (back, as 7) and 100 (touch) run `code,key`."""
    write(name + "_ms.bytes", "".join("001,%d\n%03d,%d\n" % (e, code, k) for e, k in
                                      ((1, 1), (2, 2), (3, 3), (4, 4), (5, 5), (7, 7), (10, 7), (100, 100))).encode())


def hud_button(name, items):
    """An 80 x 40 HUD overlay (GameUI); its items are relative to its corner."""
    png(name, 80, 40)
    act(name, [name + ".png"], [(0, 0, 80, 40, 0)], [(Z, Z, [(0, 0, 0, 0)])], [[0]], {0: items})
