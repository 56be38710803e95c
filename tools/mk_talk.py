"""Dialogue portraits (Win.GetSprite(row).faceImage = /face<row>.png): blank placeholders."""
from mkres import png

for row in (0, 1):
    png("face%d" % row, 96, 128)
