/*
 * Gives Java-style drawing calls a Unity back end by forwarding text, lines, rectangles, image
 * regions and clipping to GameMain's static methods; several methods return 0 or do nothing. The
 * current colour sits in the static field color, so every instance reads and writes the same
 * colour. clipGroup and clipGroupEnd wrap GameMain.setClip and GameMain.endClip.
 */
using UnityEngine;

public class GraphicsJava
{
	/// <summary>
	/// Shared by all instances, so a SetColor on one changes what GetColor returns on all of them.
	/// </summary>
	public static Color color = Color.white;

	private Image image;

	private Font font;

	private string str = "aaa";

	public GraphicsJava()
	{
	}

	public GraphicsJava(Image img)
	{
	}

	public Image GetBitmap()
	{
		return image;
	}

	public int GetClipX()
	{
		return 0;
	}

	public int GetClipY()
	{
		return 0;
	}

	public int GetClipWidth()
	{
		return 0;
	}

	public int GetClipHeight()
	{
		return 0;
	}

	public Color GetColor()
	{
		return color;
	}

	public void SetColor(int rgb, int alpha)
	{
		// Bits 24-31 are not used; colour takes bits 16-23, 8-15 and 0-7 as red, green, blue.
		int red = (rgb >> 16) & 0xFF;
		int green = (rgb >> 8) & 0xFF;
		int blue = rgb & 0xFF;
		// Channels and alpha are 0-255 and Color expects 0-1, so 0x808080 gives 128/255 each.
		color = new Color((float)red / 255f, (float)green / 255f, (float)blue / 255f, (float)alpha / 255f);
	}

	/// <summary>
	/// Same bit layout as the two-argument form; Unity's three-argument Color sets alpha to 1.
	/// </summary>
	public void SetColor(int rgb)
	{
		int red = (rgb >> 16) & 0xFF;
		int green = (rgb >> 8) & 0xFF;
		int blue = rgb & 0xFF;
		color = new Color((float)red / 255f, (float)green / 255f, (float)blue / 255f);
	}

	public void DrawChar(char ch, int x, int y, int maxWidth, int maxHeight, int anchor, int align)
	{
		// maxWidth, maxHeight, anchor and align travel to GameMain packed into the Rect's x, y,
		// width and height.
		GameMain.DrawString(string.Empty + ch, x, y, new Rect(maxWidth, maxHeight, anchor, align));
	}

	public void DrawChar(char ch, int x, int y, int anchor)
	{
		// The anchor argument is not passed on.
		GameMain.DrawString(string.Empty + ch, x, y);
	}

	public void DrawLine(float x1, float y1, float x2, float y2)
	{
		GameMain.DrawLine(x1, y1, x2, y2);
	}

	public void SetColor(int red, int green, int blue)
	{
	}

	public void FillArc(int x, int y, int width, int height, int startAngle, int arcAngle)
	{
	}

	public void FillRect(int x, int y, int width, int height)
	{
	}

	public void DrawImage(Image img, int x, int y, int anchor)
	{
		// Whole image is drawn untransformed and opaque; the anchor argument has no effect.
		GameMain.DrawRegion(img, 0, 0, img.GetWidth(), img.GetHeight(), x, y, GameMain.TRANS_NONE, 100);
	}

	public void DrawRegion(Image img, int srcX, int srcY, int width, int height, int destX, int destY, int anchorX, int anchorY, int transform, int rotation, int opacity, int rgb)
	{
		GameMain.DrawRegion(img, srcX, srcY, width, height, destX, destY, anchorX, anchorY, transform, rotation, opacity, rgb);
	}

	public void DrawRegion(Image img, int srcX, int srcY, int width, int height, int transform, int destX, int destY, int anchor)
	{
		// Mind the argument order: transform comes before the destination here but after it in
		// GameMain.DrawRegion; anchor points and rotation go as 0, opacity as 100 and rgb as 0,
		// and the anchor argument is dropped.
		GameMain.DrawRegion(img, srcX, srcY, width, height, destX, destY, 0, 0, transform, 0, 100, 0);
	}

	public void DrawRect(int x, int y, int width, int height)
	{
		GameMain.DrawRect(x, y, width, height);
	}

	public void DrawArc(int x, int y, int width, int height, int startAngle, int arcAngle)
	{
		GameMain.DrawRect(x, y, width, height);
	}

	public void DrawRoundRect(int x, int y, int width, int height, int arcWidth, int arcHeight)
	{
	}

	public Font GetFont()
	{
		return font;
	}

	public void SetFont(Font font)
	{
		this.font = font;
	}

	public void DrawString(string str, int x, int y)
	{
		// Forwards with z set to 0; the four-argument form does not pass z on either.
		DrawString(str, x, y, 0);
	}

	public void DrawString(string str, int x, int y, int z)
	{
		GameMain.DrawString(str, x, y);
	}

	public void clipGroup(int x, int y, int width, int height)
	{
		// Pair with clipGroupEnd, which calls GameMain.endClip.
		GameMain.setClip(x, y, width, height);
	}

	public void clipGroupEnd()
	{
		GameMain.endClip();
	}

	public void SetClip(int x, int y, int width, int height)
	{
	}

	public void clipRect(int x, int y, int width, int height)
	{
	}

	public void fillArc(int x, int y, int width, int height, int startAngle, int arcAngle)
	{
	}

	public void DrawRGB(int[] rgbData, int offset, int scanlength, int x, int y, int width, int height, bool processAlpha)
	{
	}

	public void translate(int x, int y)
	{
	}

	public int GetTranslateX()
	{
		return 0;
	}

	public int GetTranslateY()
	{
		return 0;
	}
}
