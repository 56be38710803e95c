/*
 * Loads one texture at start, then each frame moves a screen position with the mouse and draws
 * that image four times in the immediate-mode GUI, two copies rotated. The static posX and posY
 * are written in Update and read in DrawImage, both for placement and for the rotation angle.
 */
using UnityEngine;
using System;
public class Main: MonoBehaviour {
	public static Texture2D texture;
	public static Image image;
	public static bool up,down,left,right;
	public Main(){}
	public static float posX = 200, posY=50;
	void Start(){
		GameMain.DebugLog("start!!!!!!!!!!!!!!!");
		// OnGUI draws image every frame and relies on it having been loaded here first.
		image = LoadImage("ys10");
		GameMain.DebugLog("img="+image);
	}
	void Update(){
		int speed = 3;
		// Each flag is set on press and cleared on release, so it stays true while the key is
		// held.
		if(Input.GetKeyDown(KeyCode.A)){
			left = true;
		}
		if(Input.GetKeyDown(KeyCode.D)){
			right = true;
		}
		if(Input.GetKeyDown(KeyCode.W)){
			up = true;
		}
		if(Input.GetKeyDown(KeyCode.S)){
			down = true;
		}

		if(Input.GetKeyUp(KeyCode.A)){
			left = false;
		}
		if(Input.GetKeyUp(KeyCode.D)){
			right = false;
		}
		if(Input.GetKeyUp(KeyCode.W)){
			up = false;
		}
		if(Input.GetKeyUp(KeyCode.S)){
			down = false;
		}

		if(left){
			posX -= speed;
		}
		if(right){
			posX += speed;
		}

		if(up){
			posY -= speed;
		}
		if(down){
			posY += speed;
		}
		Vector3 objPos = camera.WorldToScreenPoint(transform.position);
		Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, objPos.z);
		// The mouse position is in screen pixels with y pointing up; DrawImage turns it into GUI
		// coordinates with Screen.height - y.
		posX = mousePos.x - 80;
		posY = mousePos.y;
		GameMain.DebugLog("tx="+posX+" ty ="+posY);
		if (Input.GetMouseButtonDown(0)) {
		}				
		if(Input.GetMouseButtonDown(1)) {
			GameMain.DebugLog("1");
		}				
		if (Input.GetMouseButtonDown(2)) {
			GameMain.DebugLog("2");
		}
	}

	void OnGUI(){
		GUI.TextArea(new Rect(100,100,100,100),"aaaaaaaaaaaaaaaaaaa");
		GUI.Label(new Rect(10,10,100,20), "Hello World!");
		DrawImage(posX, posY, image);
	}  

	public static Image LoadImage(String img){
		Texture2D loadedTexture = (Texture2D)Resources.Load(img, typeof(Texture2D)); 
		return new Image(loadedTexture);
	}

	public static void DrawImage(float x, float y, Image img){
		Rect rect = new Rect(x, Screen.height - y, img.GetWidth(), img.GetHeight());
		// A negative width mirrors this copy horizontally over the span x to x+width; the copies
		// below sit 80, 180 and 260 pixels lower.
		Rect rect2 = new Rect(x+img.GetWidth(), Screen.height - y + 80, -img.GetWidth(), img.GetHeight());
		Rect rect3 = new Rect(x, Screen.height - y + 180, img.GetWidth(), img.GetHeight());
		Rect rect4 = new Rect(x, Screen.height - y + 260, img.GetWidth(), img.GetHeight());

		GUI.DrawTexture(rect, img.GetTexture());
		// The angle is in degrees, for example posX 400 gives 40.
		int angle = (int)(posX%360);
		// Since rect2.x is x+width, subtracting half the width puts the pivot at the image's
		// horizontal center.
		GUIUtility.RotateAroundPivot(angle, new Vector2(rect2.x-img.GetWidth()/2, rect2.y+img.GetHeight()/2));
		GUI.DrawTexture(rect2, img.GetTexture());
		// Rotating back by the same angle keeps later draws unrotated.
		GUIUtility.RotateAroundPivot(-angle, new Vector2(rect2.x-img.GetWidth()/2, rect2.y+img.GetHeight()/2));

		GUIUtility.RotateAroundPivot(angle, new Vector2(rect3.x+img.GetWidth()/2, rect3.y+img.GetHeight()/2));
		GUI.DrawTexture(rect3, img.GetTexture());
		GUIUtility.RotateAroundPivot(-angle, new Vector2(rect3.x+img.GetWidth()/2, rect3.y+img.GetHeight()/2));

		GUI.DrawTexture(rect4, img.GetTexture());
	}
}
