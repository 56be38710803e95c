/*
 * Static helpers for angle, distance and point geometry in degrees, for tinting, fading and
 * rotating Image pixels, for integer parsing and square roots, for index bounds and rectangle
 * overlap tests, and for gradient drawing on GraphicsJava. The geometry methods build on each
 * other, with rotation combining getDistance and getPointAtAngle. The only state that changes
 * between calls is drawCount, which each DrawColorArc call advances to move its marks.
 */
using System;
using UnityEngine;

namespace Torlero.Game
{
	public  class	MyUtil
		{
		/// <summary>
		/// Sentinel that ToInt returns when conversion throws.
		/// </summary>
		internal	const	int	WRONG_DATA=9898998;

		public	static	int	mark;

		public	MyUtil()
				{
				}

		static	MyUtil()
				{
				}

		public static double getAngle(Point p1, Point p2)
				{
					return getAngle(p1.x, p1.y, p2.x, p2.y);
				}

		/// <summary>
		/// When the two points are the same the result is 0, as they give no direction.
		/// </summary>
		public static double getAngle(int px1, int py1, int px2, int py2)
				{
					if(px1==px2&&py1==py2)
					{
							return 0;
					}
					// Acos gives 0 to 180 degrees from the x component alone, and the y<0 branch
					// maps the lower half to 360 minus that, so results lie in [0, 360). Example:
					// (0,0) to (0,-5) gives cos 0 and 90 degrees, then 270.
					double x=px2-px1;
					double y=py2-py1;
					double hyp=Math.Sqrt(Math.Pow(x,2)+Math.Pow(y,2));
					double cosAngle=x/hyp;
					double rAngle=Math.Acos(cosAngle);
					// 180/(PI/r) equals r*180/PI, turning radians into degrees.
					double angle=(180/(Math.PI/rAngle));
					if(y<0)
					{
								angle=-1*angle;
								angle+=360;
					}
					else
							if((y==0) && (x<0))
					{
							angle=180;
					}
					return angle;
				}

		public static int getDistance(double x1,double y1,double x2,double y2)
			{
				double disX=x2-x1;
				double disY=y2-y1;
				double r=Math.Sqrt(disX*disX+disY*disY);
				// The cast truncates toward zero: (0,0) to (3,4) gives 5, but (0,0) to (1,1) gives
				// 1.
				return(int)r;
			}

		/// <summary>
		/// Moves distance units from (x1,y1) in the direction of angle degrees, then truncates to int.
		/// </summary>
		public static Point getPointAtAngle(double x1,double y1,int distance,double angle)
			{
				double pointX=x1+distance*Math.Cos(angle*(Math.PI/180));
				double pointY=y1+distance*Math.Sin(angle*(Math.PI/180));
				return new Point((int)pointX,(int)pointY);
			}

		public static Point rotation(double x1,double y1,double x,double y,double angle)
			{
				// The result keeps the truncated distance of (x,y) from (x1,y1) and lies at the
				// absolute direction angle, not at the point's own direction plus angle.
				int distance=getDistance(x1,y1,x,y);
				return getPointAtAngle(x1,y1,distance,angle);
			}

		public static bool TransWH(int trans)
				{
					// True for any value below 4, negatives included.
					if(trans<4)
					{
						return true;
					}
					return	false;
				}

		public static int GetMax(int	value1,int	value2)
				{
					return	value1<=value2	?	 value2	:	 value1	;
				}

		public static int GetMin(int	value1,int	value2)
				{
					return	value1<=value2	?	 value1	:	 value2	;
				}

		public static Image CreateImageAlp(Image oldImgae,	int	alp,	int	col)
		{
			if(alp<0)
			{
				alp=0;
			}
			if(alp>100)
			{
				alp=100;
			}
			int w=oldImgae.GetWidth();
			int h=oldImgae.GetHeight();
			int[]	pixels=new int[w*h];
			oldImgae.GetRGB(pixels,0,w,0,0,w,h);
			int mA=((col>>24)&0xff);
			int mR=((col>>16)&0xff);
			int mG=((col>>8)&0xff);
			int mB=(col	&	0xff);
			// scale is the share of the original colour in percent and falls as the tint's alpha
			// byte rises: alpha 0 keeps the pixel colour, 255 replaces it with the tint, and 128
			// gives 49 percent original and 51 percent tint.
			int scale=((255-mA)*100/255);
			int	otherScale=100-scale;
			for(int i=0;i<pixels.Length;i++)
			{
				int	pix=pixels[i];
				// Pixels equal to 0 stay fully transparent; every other pixel keeps its alpha,
				// scaled by alp percent.
				if(pix!=0)
				{
					int	a=((pix>>24)&0xff);
					int	r=((pix>>16)&0xff);
					int	g=((pix>>8)&0xff);
					int	b=(pix	&	0xff);
					r=(r*scale+mR*otherScale)/100;
					g=(g*scale+mG*otherScale)/100;
					b=(b*scale+mB*otherScale)/100;
					a=a*alp/100;
					pix=(((a&0xFF)<<24)|((r&0xFF)<<16)|((g&0xFF)<<8)|(b	&	0xFF));
					pixels[i]=pix;
				}
			}
			return	Image.CreateRGBImage(pixels,w,h,true);
		}

		public static Image Rotate(Image	src,int	x,int	y,double	angle,int[]	offset)
			{
				// The remainder keeps the sign of angle, so -0.5 and 360.5 return src unchanged
				// while 359.5 is rotated.
				if(Math.Abs(angle%360)<1)
				{
							return src;
				}
				int srcWidth=src.GetWidth();
				int srcHeight=src.GetHeight();
				int[] rgb=new int[srcWidth*srcHeight];
				src.GetRGB(rgb,0,srcWidth,0,0,srcWidth,srcHeight);
				// disX and disY reach from the pivot to the farther image edge, so radius covers
				// the farthest corner; a 10 by 10 image pivoted at (5,5) gives a radius of about
				// 7.07 and a 15 pixel square.
				int disX=x<=srcWidth/2?(srcWidth-x):x;
				int disY=y<=srcHeight/2?(srcHeight-y):y;
				double radius=Math.Sqrt(disX*disX+disY*disY);
				// The output is a square sized to hold the image rotated around (x,y). offset receives
				// the top-left offset and must have at least 2 elements.
				int h=(int)(2*radius+1);
				int[] rgb2=new int[h*h];
				double xx,yy;
				double angles=angle*Math.PI/180;
				for(int i=0;i<srcWidth;i++)
				{
					for(int j=0;j<srcHeight;j++)
					{
								// Each source pixel is mapped forward into the square; destination
								// pixels that no source pixel lands on keep the value 0.
								xx=radius+(i-x)*Math.Cos(angles)+(j-y)*Math.Sin(angles);
								yy=radius+(j-y)*Math.Cos(angles)-(i-x)*Math.Sin(angles);
								rgb2[(int)yy*h+(int)xx]=rgb[j*srcWidth+i];
					}
				}
						offset[0]=(int)(x-radius);
						offset[1]=(int)(y-radius);
						return	Image.CreateRGBImage(rgb2,h,h,true);
			}

		/// <summary>
		/// Integer square root by bit pairs; p starts at the highest power of 4 a long holds. For
		/// example Sqrt(16) gives 4 and Sqrt(17) also gives 4.
		/// </summary>
		public static long Sqrt(long x)
			{
				long y=0;
				for(long p=1L<<62;p>0;p>>=2)
				{
					if(x>=y+p)
					{
						x-=y+p;
						y>>=1;
						y+=p;
					}
					else
					{
						y>>=1;
					}
				}
				return y;
			}

		public static int ToInt(string s)
			{
						// Null or empty text gives 0; Convert.ToInt32 throws on non-numeric or
						// out-of-range text, which yields WRONG_DATA, so "12" gives 12 and "abc"
						// gives WRONG_DATA.
						if (s!=null && !s.Equals(string.Empty))
						{
							int result;
							try
							{
										result=Convert.ToInt32(s);
							}
							catch(Exception)
							{
										result=WRONG_DATA;
							}
							return result;
						}
						else
						{
							return 0;
						}
			}

		public static void DrawColorLine(GraphicsJava gj,int x,int y,int width,int height)
		{
			// Stepping back one pixel puts the frame just outside a box whose top-left is (x,y).
			// The top and right edges use the first colour and the left and bottom the second, and
			// the left edge starts at y+1 so it does not redraw the shared corner.
			x--;
			y--;
			gj.SetColor(0x2c1d55);
			gj.DrawLine(x,y,x+width,y);
			gj.DrawLine(x+width,y,x+width,y+height);
			gj.SetColor(0xb3a1e2);
			gj.DrawLine(x,y+1,x,y+height);
			gj.DrawLine(x,y+height,x+width,y+height);
		}

		/// <summary>
		/// lineLength is the line length along x, and the rows go down from y, one for each of
		/// cutNum. cutNum must be greater than 0. Each channel step is at least 1, and every value
		/// is clamped to 0 to 255.
		/// </summary>
		public static void DrawColorRect(GraphicsJava g,int x,int y,int lineLength,int cutNum,int startColor,int	endColor)
		{
			int startRed=(startColor&0xFF0000)>>16;
			int	startGreen=((startColor&0xFF00)>>8);
			int	startBlue=(startColor&0x00ff);
			int endRed=((endColor&0xFF0000)>>16);
			int	endGreen=((endColor&0xFF00)>>8);
			int	endBlue=(endColor&0x00ff);
			// Example: red 0 to 100 with cutNum 10 gives a step of 10; the loop steps before
			// drawing, so the rows get red 10, 20 and on up to 100, never the start value itself.
			int	sr=Math.Abs(startRed-endRed)/cutNum;
			int	sg=Math.Abs(startGreen-endGreen)/cutNum;
			int	sb=Math.Abs(startBlue-endBlue)/cutNum;
			if(sr<=0)
			{
				sr=1;
			}
						if(sg<=0)
						{
							sg=1;
						}
						if(sb<=0)
						{
							sb=1;
						}
						for(int i=0;i<cutNum;i++)
						{
							if(startRed>endRed)
							{
								startRed-=sr;
							}
							else
							{
								startRed+=sr;
							}
							if(startGreen>endGreen)
							{
								startGreen-=sg;
							}
							else
							{
								startGreen+=sg;
							}
							if(startBlue>endBlue)
							{
								startBlue-=sb;
							}
							else
							{
								startBlue+=sb;
							}
							if(startRed<0)
							{
								startRed=0;
							} if(startRed>255)
							{
								startRed=255;
							}
							if(startGreen<0)
							{
								startGreen=0;
							} if(startGreen>255)
							{
								startGreen=255;
							}
							if(startBlue<0)
							{
								startBlue=0;
							} if(startBlue>255)
							{
								startBlue=255;
							}
							g.SetColor(startRed,startGreen,startBlue);
							g.DrawLine(x,y+i,x+lineLength-1,y+i);
						}
		}

		public static void DrawColorRect(GraphicsJava g, int x, int y, int width, int height)
		{

		}



		/// <summary>
		/// Counts DrawColorArc calls; the mark positions are computed from it, so they change from
		/// call to call.
		/// </summary>
		internal	static	int	drawCount;



		public static void DrawColorArc(GraphicsJava g,int x,int y,int r,int startY,int	startColor,int	endColor)
			{
				drawCount++;
				int startRed=((startColor&0xFF0000)>>16);
				int	startGreen=((startColor&0xFF00)>>8);
				int	startBlue=(startColor&0x00ff);

				int	cutNum=15;

				int	endRed=((endColor&0xFF0000)>>16);
				int	endGreen=((endColor&0xFF00)>>8);
				int	endBlue=(endColor&0x00ff);
				// There are startY/cutNum layers, each inset by cutNum on every side from the one
				// before, so startY 60 gives 4 layers and each channel step is the colour
				// difference divided by 4.
				int	sr=Math.Abs(startRed-endRed)/(startY/cutNum);
				int	sg=Math.Abs(startGreen-endGreen)/(startY/cutNum);
				int	sb=Math.Abs(startBlue-endBlue)/(startY/cutNum);
				if(sr<=0)
				{
					sr=1;
				}
				if(sg<=0)
				{
					sg=1;
				}
				if(sb<=0)
				{
					sb=1;
				}
				int len=0;
				for(len=0;len<startY/cutNum;len++)
				{
					if(startRed>endRed)
					{
						startRed-=sr;
					}
					else
					{
						startRed+=sr;
					}
					if(startGreen>endGreen)
					{
						startGreen-=sg;
					}
					else
					{
						startGreen+=sg;
					}
					if(startBlue>endBlue)
					{
						startBlue-=sb;
					}
					else
					{
						startBlue+=sb;
					}
					if(startRed<0)
									{
										startRed=0;
									} if(startRed>255)
									{
										startRed=255;
									}
									if(startGreen<0)
									{
										startGreen=0;
									} if(startGreen>255)
									{
										startGreen=255;
									}
									if(startBlue<0)
									{
										startBlue=0;
									} if(startBlue>255)
									{
										startBlue=255;
									}
					g.SetColor(startRed,startGreen,startBlue);
					g.fillArc(x-r+r/2+len*cutNum,y-startY+startY/2+len*cutNum,r*2-len*cutNum*2,startY*2-len*cutNum*2,0,360);
				}
						// Ten marks with spans 1 to 3 (1 + i%3) are drawn in startColor on the
						// outer ellipse. Their start shifts by 4 per call through drawCount*4,
						// plus a multiple of 36 from (2 + drawCount%10); with drawCount 1 the
						// first mark starts at 112.
						int markCount=10;
						int average=360/markCount;
						for(int	i=0;i<markCount;i++)
						{
							g.SetColor(startColor);
							int angle=i*average+(2+drawCount%10)*average;
							int size=1+i%3;
							g.fillArc(x-r+r/2,y-startY+startY/2,r*2,startY*2,angle+drawCount*4,size);
						}
			}

		/// <summary>
		/// Draws the same layered gradient as DrawColorArc, but each layer only as a span of 1
		/// starting at len*startY, with no marks and no use of drawCount.
		/// </summary>
		public static void DrawColorArc2(GraphicsJava	g,int	x,int	y,int	r,int	startY,int	startColor,int	endColor)
					{
							int startRed=((startColor&0xFF0000)>>16);
							int	startGreen=((startColor&0xFF00)>>8);
							int	startBlue=(startColor&0x00ff);
			
							int	cutNum=15;
			
							int	endRed=((endColor&0xFF0000)>>16);
							int	endGreen=((endColor&0xFF00)>>8);
							int	endBlue=(endColor&0x00ff);
							int	sr=Math.Abs(startRed-endRed)/(startY/cutNum);
							int	sg=Math.Abs(startGreen-endGreen)/(startY/cutNum);
							int	sb=Math.Abs(startBlue-endBlue)/(startY/cutNum);
							if(sr<=0)
							{
								sr=1;
							}
							if(sg<=0)
							{
								sg=1;
							}
							if(sb<=0)
							{
								sb=1;
							}
							int len=0;
							for(len=0;len<startY/cutNum;len++)
							{
								if(startRed>endRed)
								{
									startRed-=sr;
								}
								else
								{
									startRed+=sr;
								}
								if(startGreen>endGreen)
								{
									startGreen-=sg;
								}
								else
								{
									startGreen+=sg;
								}
								if(startBlue>endBlue)
								{
									startBlue-=sb;
								}
								else
								{
									startBlue+=sb;
								}
								if(startRed<0)
												{
													startRed=0;
												} if(startRed>255)
												{
													startRed=255;
												}
												if(startGreen<0)
												{
													startGreen=0;
												} if(startGreen>255)
												{
													startGreen=255;
												}
												if(startBlue<0)
												{
													startBlue=0;
												} if(startBlue>255)
												{
													startBlue=255;
												}
								g.SetColor(startRed,startGreen,startBlue);
								g.fillArc(x-r+r/2+len*cutNum,y-startY+startY/2+len*cutNum,r*2-len*cutNum*2,startY*2-len*cutNum*2,len*(startY),(1));
							}
					}

		public	static	Image[]	GetHYImages(Image[]	imgs,int	index,int	dis)
			{

				return	null;
			}

		public	static	Image	ZoomImage(Image	src,int	wRatio,int	hRatio)
			{

				return	null;
			}

		public	static	int	GetIntersection(Point	p1,Point	p2,Point	p3,Point	p4)
			{

				Point	p=new	Point(0,0);
				// Returns 0 when both segments are points, when either one is a single point, or
				// when the direction determinant is zero, meaning the lines are parallel.
				if((Math.Abs(p2.x-p1.x)+Math.Abs(p2.y-p1.y)+Math.Abs(p4.x-p3.x)+Math.Abs(p4.y-p3.y))==0)
				{
					if(p3.y-p1.y+(p3.x-p1.x)==0)
					{

					}
					return	0	;
				}
				if((Math.Abs(p2.x-p1.x)+Math.Abs(p2.y-p1.y))==0)
				{
					if((p1.y-p4.y)*(p3.x-p4.x)-(p1.x-p4.x)*(p3.y-p4.y)==0)
					{

					}
					return	0	;
				}
				if((Math.Abs(p4.x-p3.x)+Math.Abs(p4.y-p3.y))==0)
				{
					if((p4.y-p2.y)*(p1.x-p2.x)-(p4.x-p2.x)*(p1.y-p2.y)==0)
					{

					}
					return	0	;
				}
				if((p2.x-p1.x)*(p3.y-p4.y)-(p2.y-p1.y)*(p3.x-p4.x)==0)
				{
					return	0	;
				}
				// Integer arithmetic solves both line equations and truncates. 1 means the point
				// lies within both segments' coordinate ranges, and -1 means the lines cross
				// outside them. Example: (0,0)-(4,4) with (0,4)-(4,0) gives denominators 32 and
				// -32, numerators 64 and -64, the point (2,2), and the result 1.
				p.y=((p2.y-p1.y)*(p3.y-p4.y)*(p3.x-p1.x)-p3.y*(p2.y-p1.y)*(p3.x-p4.x)+p1.y*(p2.x-p1.x)*(p3.y-p4.y))/((p2.x-p1.x)*(p3.y-p4.y)-(p2.y-p1.y)*(p3.x-p4.x));
				p.x=((p2.x-p1.x)*(p3.x-p4.x)*(p3.y-p1.y)-p3.x*(p2.x-p1.x)*(p3.y-p4.y)+p1.x*(p2.y-p1.y)*(p3.x-p4.x))/((p2.y-p1.y)*(p3.x-p4.x)-(p2.x-p1.x)*(p3.y-p4.y));
				if((p.y-p1.y)*(p.y-p2.y)<=0	&&	(p.y-p3.y)*(p.y-p4.y)<=0	&&	(p.x-p1.x)*(p.x-p2.x)<=0	&&(p.x-p3.x)*(p.x-p4.x)<=0)
				{
					return	1;
				}
				return	-1;
			}

		/// <summary>
		/// True for a null list or an index outside 0 to Count-1; the IsArrayOut overloads apply
		/// the same test to arrays.
		/// </summary>
		public static bool IsVectorOut(int	index,System.Collections.ArrayList	v)
			{
				if(v==null	||	index<0	||	index>=v.Count)
				{
					return	true;
				}
				return	false;
			}

		public	static	bool	 IsArrayOut(int	index,object[]	v)
		   {
			   if(v==null	||	index<0	||	index>=v.Length)
			   {
				   return	true;
			   }
			   return	false;
		   }

		public	static	bool	 IsArrayOut(int	index,int[]	v)
		   {
			   if(v==null	||	index<0	||	index>=v.Length)
			   {
				   return	true;
			   }
			   return	false;
		   }

		public	static	bool	 IsArrayOut(int	index,byte[]v)
		   {
			   if(v==null	||	index<0	||	index>=v.Length)
			   {
				   return	true;
			   }
			   return	false;
		   }

		public	static	bool	Collision(int	top1,int	left1,
				int	height1,int	width1,
				int	top2,int	lef2,
				int	height2,int	width2)
				{
					// Rectangles that only share an edge do not collide: left 0 with width 10
					// against left 10 gives false.
					if(	(lef2+width2<=left1)||
							(lef2>=left1+width1)||
							(top2+height2<=top1)||
							(top2>=top1+height1)
							)
					{
							return	false;
					}
					return	true;
				}
	}
}
