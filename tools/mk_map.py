"""Maps of the first scenes: /<map>.dat tables read by Win.LoadMap (a row of the table = a row
of tiles; width-1 signed tile numbers, 1-based in the tileset, negative = blocked, 0 = empty;
index column = the row's flips, one digit 0-7 per tile; labels = tileset picture;tile size)."""
from mkres import dat, png

T = 32


def mapfile(name, cols, rows, walls):
    grid = [[-2 if r in (0, rows - 1) or c in (0, cols - 1) else 1 for c in range(cols)] for r in range(rows)]
    for c0, r0, c1, r1 in walls:
        for r in range(r0, r1 + 1):
            for c in range(c0, c1 + 1):
                grid[r][c] = -2
    dat(name, [1] * cols, grid, [["0" * cols] for _ in range(rows)], ["maptile", str(T)])


png("maptile", 4 * T, 2 * T)
mapfile("map1", 40, 24, [(3, 6, 8, 6)])
mapfile("map2", 30, 20, [(10, 3, 10, 12)])
