"""Dialogue portraits (Win.GetSprite(row).tn = /face<row>.png): blank placeholders."""
from mkres import png

for row in (0, 1):
    png("face%d" % row, 96, 128)
