/*
 * Wraps a Unity Texture2D for Java-style image code: sizes come from the texture, named images
 * load through GameMain.LoadImage, and the CreateImage overloads build new Texture2D objects of a
 * requested or fixed size.
 */
using UnityEngine;

public class Image
{
	public Texture2D texture;

	public Image(Texture2D t)
	{
		texture = t;
	}

	public Texture2D GetTexture()
	{
		return texture;
	}

	public int GetWidth()
	{
		// A null texture reports 0 here and in GetHeight, so callers get an empty size rather than
		// an exception.
		if (texture == null)
		{
			return 0;
		}
		return texture.width;
	}

	public int GetHeight()
	{
		if (texture == null)
		{
			return 0;
		}
		return texture.height;
	}

	public static Image CreateImage(int width, int height)
	{
		Texture2D texture = new Texture2D(width, height);
		return new Image(texture);
	}

	public static Image CreateImage(int width, int height, int rgb)
	{
		Texture2D texture = new Texture2D(width, height);
		return new Image(texture);
	}

	public static Image CreateImage(Image source, int x, int y, int width, int height, int transform)
	{
		Texture2D texture = new Texture2D(width, height);
		return new Image(texture);
	}

	public static Image CreateImage(byte[] imageData, int imageOffset, int imageLength)
	{
		Texture2D texture = new Texture2D(5, 5);
		return new Image(texture);
	}

	public static Image CreateImage(byte[] imageData)
	{
		Texture2D texture = new Texture2D(5, 5);
		return new Image(texture);
	}

	public static Image CreateRGBImage(int[] rgb, int width, int height, bool processAlpha)
	{
		Texture2D texture = new Texture2D(5, 5);
		return new Image(texture);
	}

	public static Image CreateImage(string name)
	{
		return LoadImage(name);
	}

	public static Image LoadImage(string name)
	{
		return GameMain.LoadImage(name);
	}

	public GraphicsJava GetGraphicsJava()
	{
		// Returns a new GraphicsJava not tied to this image; its colour is still the shared static
		// one.
		return new GraphicsJava();
	}

	public void GetRGB(int[] rgb, int offset, int scanlength, int x, int y, int width, int height)
	{
	}
}
