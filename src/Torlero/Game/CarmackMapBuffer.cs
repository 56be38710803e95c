/*
 * Keeps an off-screen image a little larger than the view, holding the tiles around the scroll
 * position and wrapping in both axes, so a scroll redraws only one exposed column or row. SetMap
 * must run first: it stores the tile map, flip map and tileset, then fills the buffer from the map
 * origin. Scroll moves the position and calls UpdateBuffer. UpdateBuffer slides bufferX and
 * bufferY a tile at a time and refills the slot that fell off the opposite edge through
 * CopyBufferX or CopyBufferY. DarwMap copies the buffer to the screen in up to four pieces to undo
 * the wrap.
 */
using Torlero.Game;
using System;

namespace Torlero.Game {
	public class CarmackMapBuffer {
		private int tileSize;
		private readonly int viewWidth;
		private readonly int viewHeight;
		private readonly int bufferWidth;
		private readonly int bufferHeight;
		private readonly int bufferCols;
		private readonly int bufferRows;
		private readonly int margin;
		private Image bufferImage;
		private GraphicsJava bufferGraphics;
		private int tilesetCols;
		private int mapCols;
		private int mapRows;
		private int maxScrollX;
		private int maxScrollY; 

		public int scrollX;
		public int scrollY;
		/// <summary>
		/// bufferX and bufferY are the map pixel position of the buffer's first column and row,
		/// which this class moves only in steps of tileSize. Their remainder by the buffer size is
		/// where that column or row sits in the wrapped image.
		/// </summary>
		public int bufferX;
		public int bufferY;
		private Image tileImage;
		private short[][] tiles;
		private byte[][] flips;
		public static int outsideTile;

		internal bool updateEnabled = true;



		// kich thước buffer có xung quanh là 2 cái tile dơn vị 

		public CarmackMapBuffer(int width, int height, int tile) {
			this.viewWidth = width;
			viewHeight = height;
			tileSize = tile;
			margin = tile * 2;

			// Caculator size Buffer
			int size;
			size = 0;
			// The view size is rounded up to whole tiles before the margin is added. Width 170
			// with 16-pixel tiles gives 176, so bufferWidth is 208 and bufferCols is 13.
			while (size < this.viewWidth) {
				size += tile;
			}

			bufferWidth = margin + size;

			size = 0;
			while (size < viewHeight) {
				size += tile;
			}
			bufferHeight = margin + size;

			bufferCols = bufferWidth / tile;
			bufferRows = bufferHeight / tile;

			bufferImage = Image.CreateImage(bufferWidth, bufferHeight);
			bufferGraphics = bufferImage.GetGraphicsJava();

		}


		public void SetMap(Image tileset, short[][] map, byte[][] flip) {
			tileImage = tileset;
			tiles = map;
			flips = flip;

			mapRows = tiles.Length;
			mapCols = tiles[0].Length;
			// The scroll limits are the map's pixel size minus the view size; the map needs at
			// least one row, since its width is read from row 0.
			maxScrollX = mapCols * tileSize - viewWidth;
			maxScrollY = mapRows * tileSize - viewHeight;
			tilesetCols = tileset.GetWidth() / tileSize;
			InitBuffer();
		}

		/// <summary>
		/// Draws map cells into the matching buffer cells, which lines up with the buffer only
		/// while bufferX and bufferY are 0.
		/// </summary>
		public void InitBuffer() {
			int drawX;
			int drawY;
			int srcX;
			int srcY;
			int flip = 0;
			for (int row = 0; row < bufferRows; row++) {
				for (int col = 0; col < bufferCols; col++) {
					srcX = GetMapX(row, col);
					srcY = GetMapY(row, col);
					flip = GetFlip(row, col);
					drawX = col * tileSize;
					drawY = row * tileSize;
					Win.DrawRegion(bufferGraphics, tileImage, srcX, srcY, tileSize, tileSize, drawX, drawY, flip, true);
				}
			}
		}

		/// <summary>
		/// Redraws only the cells from startCol and startRow to the buffer's right and bottom
		/// edges, with the same origin assumption.
		/// </summary>
		public void InitBuffer(int startCol, int startRow) {
			int drawX;
			int drawY;
			int srcX;
			int srcY;
			int flip = 0;
			for (int row = startRow; row < bufferRows; row++) {
				for (int col = startCol; col < bufferCols; col++) {
					srcX = GetMapX(row, col);
					srcY = GetMapY(row, col);
					flip = GetFlip(row, col);
					drawX = col * tileSize;
					drawY = row * tileSize;
					Win.DrawRegion(bufferGraphics, tileImage, srcX, srcY, tileSize, tileSize, drawX, drawY, flip, true);
				}
			}
		}

		public void DarwMap(GraphicsJava g, int drawX, int drawY) {
			// Example: with bufferWidth 208, viewWidth 176 and scrollX 250, offsetX is 42 and
			// restWidth is 166. The first piece copies buffer x 42 to 208, and the second copies
			// 10 pixels from buffer x 0 to drawX + 166.
			int offsetX = scrollX % bufferWidth;
			int offsetY = scrollY % bufferHeight;
			int restWidth = bufferWidth - offsetX;
			int restHeight = bufferHeight - offsetY;
			Win.DrawRegion(g, bufferImage, offsetX, offsetY, restWidth, restHeight, drawX, drawY, GameMain.TRANS_NONE, true);
			Win.DrawRegion(g, bufferImage, 0, offsetY, viewWidth - restWidth, restHeight, drawX + restWidth, drawY, GameMain.TRANS_NONE, true);
			Win.DrawRegion(g, bufferImage, offsetX, 0, restWidth, viewHeight - restHeight, drawX, drawY + restHeight, GameMain.TRANS_NONE, true);
			Win.DrawRegion(g, bufferImage, 0, 0, viewWidth - restWidth, viewHeight - restHeight, drawX + restWidth, drawY + restHeight, GameMain.TRANS_NONE, true);
		}

		public void Scroll(int targetX, int targetY) {
			// The arguments are deltas. A move going negative on either axis is dropped whole, and
			// one past a limit clamps that axis and returns without touching the buffer or the
			// other axis.
			targetX += scrollX;
			targetY += scrollY;
			if (targetX < 0 || targetY < 0) {
				return;
			}
			if (targetX > this.maxScrollX) {
				scrollX = maxScrollX;
				return;
			}
			if (targetY > this.maxScrollY) {
				scrollY = maxScrollY;
				return;
			}
			// With updates disabled the position itself is not stored, because only UpdateBuffer
			// writes scrollX and scrollY.
			if (updateEnabled) {
				UpdateBuffer(targetX, targetY);
			}
		}

		/// <summary>
		/// x,y: là vị trí bản đồ real
		/// x = Car_Map_X; y = Car_Map_Y
		/// </summary>
		/// <param name="mapX"></param>
		/// <param name="mapY"></param>
		public void UpdateBuffer(int mapX, int mapY) {
			scrollX = mapX;
			scrollY = mapY;
			// Each branch moves the buffer at most one tile per call. Moving right, the column
			// just past the buffer's far edge is drawn into the slot of its now unneeded leftmost
			// column, and only then does bufferX advance.
			if (mapX > bufferX + margin) {
				int lastCol = GetIndexBuffLastX();
				if (lastCol < mapCols) {
					CopyBufferX(lastCol, GetIndexCarY(), GetTitleHeight(), GetBufferCarX(), GetBufferCarY());
					this.bufferX += tileSize;
				}
			}
			if (mapX < bufferX) {
				// Moving left, bufferX steps back first so that the column drawn is the new
				// leftmost one, overwriting the old rightmost slot.
				bufferX -= tileSize;
				CopyBufferX(GetIndexCarX(), GetIndexCarY(), GetTitleHeight(), GetBufferCarX(), GetBufferCarY());
			}
			if (mapY > bufferY + margin) {
				int lastRow = GetIndexBuffLastY();
				if (lastRow < mapRows) {
					CopyBufferY(GetIndexCarX(), lastRow, GetTitelWidth(), GetBufferCarX(), GetBufferCarY());
					bufferY += tileSize;
				}
			}
			if (mapY < bufferY) {
				bufferY -= tileSize;
				CopyBufferY(GetIndexCarX(), GetIndexCarY(), GetTitelWidth(), GetBufferCarX(), GetBufferCarY());
			}
		}

		private int GetFlip(int row, int col) {
			if (flips == null || row < 0 || col < 0 || row >= flips.Length || col >= flips[0].Length) {
				return 0;
			}
			return flips[row][col];
		}

		private int GetMapX(int row, int col) {
			if (tiles == null || row < 0 || col < 0 || row >= tiles.Length || col >= tiles[0].Length) {
				return outsideTile;
			}
			// The cell's sign is ignored, 0 yields -1, and cell n picks tileset tile n-1 row by
			// row. With 8 tileset columns and 16-pixel tiles, cell 10 maps to x 16, y 16.
			int tile = System.Math.Abs(tiles[row][col]);
			if (tile == 0) {
				return -1;
			}
			return (tile - 1) % tilesetCols * tileSize;
		}

		private int GetMapY(int row, int col) {
			if (tiles == null || row < 0 || col < 0 || row >= tiles.Length || col >= tiles[0].Length) {
				return outsideTile;
			}
			int tile = System.Math.Abs(tiles[row][col]);
			if (tile == 0) {
				return -1;
			}
			return (tile - 1) / tilesetCols * tileSize;
		}

		public GraphicsJava GetGraphicsJava() {
			return bufferGraphics;
		}

		public Image GetImage() {
			return bufferImage;
		}

		private void CopyBufferX(int col, int row, int count, int bufX, int bufY) {
			int srcX;
			int srcY;
			int drawY;
			int flip = 0;
			// The buffer column wraps vertically: the first count tiles run from bufY down to the
			// bottom edge and the rest restart at y 0. With bufferHeight 240, 16-pixel tiles and
			// bufferY 48, count is 12, and map rows row+12 to row+14 land at y 0, 16 and 32.
			for (int i = 0; i < count; i++) {
				srcX = GetMapX(row + i, col);
				srcY = GetMapY(row + i, col);
				flip = GetFlip(row + i, col);
				drawY = i * tileSize + bufY;
				Win.DrawRegion(bufferGraphics, tileImage, srcX, srcY, tileSize, tileSize, bufX, drawY, flip, true);
			}
			for (int i = count; i < bufferRows; i++) {
				srcX = GetMapX(row + i, col);
				srcY = GetMapY(row + i, col);
				flip = GetFlip(row + i, col);
				drawY = (i - count) * tileSize;
				Win.DrawRegion(bufferGraphics, tileImage, srcX, srcY, tileSize, tileSize, bufX, drawY, flip, true);
			}
		}

		private void CopyBufferY(int col, int row, int count, int bufX, int bufY) {
			int srcX;
			int srcY;
			int drawX;
			int flip = 0;
			for (int i = 0; i < count; i++) {
				srcX = GetMapX(row, col + i);
				srcY = GetMapY(row, col + i);
				flip = GetFlip(row, col + i);
				drawX = i * tileSize + bufX;
				Win.DrawRegion(bufferGraphics, tileImage, srcX, srcY, tileSize, tileSize, drawX, bufY, flip, true);
			}
			for (int i = count; i < bufferCols; i++) {
				srcX = GetMapX(row, col + i);
				srcY = GetMapY(row, col + i);
				flip = GetFlip(row, col + i);
				drawX = (i - count) * tileSize;
				Win.DrawRegion(bufferGraphics, tileImage, srcX, srcY, tileSize, tileSize, drawX, bufY, flip, true);
			}
		}

		private int GetIndexCarX() {
			return bufferX / tileSize;
		}

		private int GetIndexCarY() {
			return bufferY / tileSize;
		}

		private int GetBufferCarX() {
			return bufferX % bufferWidth;
		}

		private int GetBufferCarY() {
			return bufferY % bufferHeight;
		}

		private int GetIndexBuffLastX() {
			return (bufferX + bufferWidth) / tileSize;
		}

		private int GetIndexBuffLastY() {
			return (bufferY + bufferHeight) / tileSize;
		}

		private int GetTitleHeight() {
			// Tiles from the wrapped start of the buffer to its bottom edge, or to its right edge
			// below; used as count in the copy methods.
			return (bufferHeight - bufferY % bufferHeight) / tileSize;
		}

		private int GetTitelWidth() {
			return (bufferWidth - bufferX % bufferWidth) / tileSize;
		}

		public void ReleaseRes() {
			// Returns to the map origin and refills the whole buffer, so SetMap must already have
			// run.
			this.scrollX = (this.scrollY = (this.bufferX = (this.bufferY = 0)));
			InitBuffer();
		}
	}
}
