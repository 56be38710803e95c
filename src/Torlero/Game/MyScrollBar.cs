/*
 * Draws a vertical scroll indicator: a track line of length height from (x,y), and a thumb
 * BarLength long placed by nowShowNum as a percentage of showNum.
 */
using UnityEngine;

namespace Torlero.Game
{
	public  class	MyScrollBar
	{
		internal	int	x;

		internal	int	y;

		internal	int	height;

		internal	int	BarLength;

		internal	int	showNum;

		public MyScrollBar()
				{
					this.BarLength=10;
					this.showNum=1;
				}

		public MyScrollBar(int x,int y,int height,int showNum)
				{
					this.BarLength=10;
					this.showNum=1;
					this.x=x;
					this.y=y;
					this.height=height;
					if(showNum<=0)
					{
							showNum=1;
					}
					this.showNum=showNum;
				}

		public	void	Draw(GraphicsJava g,int nowShowNum)
				{
						g.SetColor(544140);
					g.DrawLine(x,y,x,y+height);
					// The constructors keep showNum at least 1, so this never divides by zero;
					// nowShowNum 2 of 4 gives 50.
					int rates=nowShowNum*100/showNum;
					int	centSite=Win.GetNumCent(height-BarLength,rates);
						g.SetColor(2730751);
					g.DrawLine(x,y+centSite,x,y+centSite+BarLength);
				}
		}
}
