/*
 * Caches loaded images and action data by file path. PicLoad keeps Pic records in a list, finds
 * them by a linear path search, and hands out the list index as a handle for GetImage. Loads with
 * PIC_ActData_NoManual bypass the cache, the Updata methods swap the object at an existing index,
 * and ReleasedPic drops only entries whose picType is PIC_Image. NumImg only bundles an image with
 * two numbers.
 */
using UnityEngine;
using System.Collections;

namespace	Torlero.Game
{
	internal	class	NumImg
		{
		public	Image	image;

		public	int	digitHeight;

		public	int	offsetY;

		public NumImg(Image	image,int	digitHeight,int	offsetY)
				{
					this.image=image;
					this.digitHeight=digitHeight;
					this.offsetY=offsetY;
				}
		}

	public  class	Pic
		{
		internal	string	picFilePath;

		internal	object	picObject;

		/// <summary>
		/// PIC_RESOURCE shares the value 1 with PIC_ActData; the Updata methods store entries with
		/// it, so ReleasedPic keeps those entries.
		/// </summary>
		internal	const	int	PIC_RESOURCE=1;

		internal	Object	o;

		internal	const	int	PIC_NO_MANUAL=0;

		internal	int	picType;

		internal	const	int	PIC_Image=0;

		internal	const	int	PIC_ActData=1;

		internal	const	int	PIC_ActData_NoManual=2;

		/// <summary>
		/// Object here is UnityEngine.Object, since the file does not import System, so this
		/// overload fills o rather than picObject. The loaders cast to object to reach the other
		/// constructor, whose picObject is what the lookups read.
		/// </summary>
		public Pic(string	picFilePath,Object	o,int	picType)
				{
					this.picFilePath=picFilePath;
					this.o=o;
					this.picType=picType;
				}

		public Pic(string	picFilePath,object	picObject,int	picType)
				{
					this.picFilePath=picFilePath;
					this.picObject=picObject;
					this.picType=picType;
				}
		}



	public class PicLoad
		{
		internal	System.Collections.ArrayList	loadArraylist;
		public PicLoad()
				{
					loadArraylist=new System.Collections.ArrayList();
		}

		public	int	GetPicIndex(string	picFilePath)
				{
					for(int	i=0;i<loadArraylist.Count;i++)
					{
							Pic p=(Pic)loadArraylist[i];
							if(p.picFilePath.Equals(picFilePath))
							{
							return	i;
							}
					}
					return	-1;
				}

		 public	Image	LoadImagePic(string	path)
				{
					return	LoadImagePic(path,Pic.PIC_Image);
				}

		public	ActData	LoadActDataPic(string	path)
				{
					// The default stores the entry as PIC_Image, so ReleasedPic also frees action
					// data loaded this way.
					return	LoadActDataPic(path,Pic.PIC_Image);
				}

		public	ActData	LoadActDataPic(string	path,int	manual)
				{

					int	picIndex=GetPicIndex(path);
					if(picIndex==-1)
					{
						byte[]	data=Win.LoadRes(path);
						// When the resource does not load, null is returned and nothing is cached,
						// so a later call tries again.
						if(data!=null)
						{
							ActData	adata=new	ActData(data,path);
						if(manual==Pic.PIC_ActData_NoManual)
						{
							return	adata;
						}

							Pic	p=new	Pic(path,(object)adata,manual);
							loadArraylist.Add(p);
							return	adata;
						}
					}
					else
					{
						Pic p=(Pic)loadArraylist[picIndex];
						return	(ActData)p.picObject;
					}
					return	null;
				}

		 public	void	Print()
				{
					for(int	i=0;i<loadArraylist.Count;i++)
					{
							Pic	p=(Pic)loadArraylist[i];
							GameMain.DebugPrint(i+"  "+p.picFilePath+"  类型:"+p.picType);
					}
				}

		 public	Image	LoadImagePic(string	path,int	manual)
				{
					int	picIndex=GetPicIndex(path);
					if(picIndex==-1)
					{
						Image	img=Win.LoadImage(path);

						if(manual==Pic.PIC_ActData_NoManual)
						{
							return	img;
						}

							Pic	p=new	Pic(path,(object)img,manual);
							loadArraylist.Add(p);
							return	img;
					}
					else
					{
						Pic p=(Pic)loadArraylist[picIndex];
						return	(Image)p.picObject;
					}
				}

		 public	Image	GetImage(int	picIndex)
				{
							Pic	p=(Pic)loadArraylist[picIndex];
							return	(Image)p.picObject;
				}

		public	int	UpdataPicImg(string	oldPath,string	newPath)
				{

					int	index=GetPicIndex(oldPath);
					// The new object takes the old index, so handles already handed out now reach
					// it; if oldPath is not cached, nothing loads and -1 is returned.
					if(index!=-1)
					{
					Image	img=Win.LoadStaticImage(newPath,Pic.PIC_ActData_NoManual);
					Pic	p=new	Pic(newPath,(object)img,Pic.PIC_RESOURCE);
						loadArraylist[index]=p;
					return	index;
					}
					return	-1;
				}

		public	int	UpdataPicAct(string	oldpath,string	newpath)
				{
					int	index=GetPicIndex(oldpath);
					if(index!=-1)
					{

					byte[]	dta=Win.LoadRes(newpath);

					// If the new data does not load, the old entry stays and -1 is returned.
					if(dta!=null)
					{
					ActData	data=new	ActData(dta,newpath);
					Pic	p=new	Pic(newpath,(object)data,Pic.PIC_RESOURCE);
					loadArraylist[index]=p;
					return	index;
					}
					}
					return	-1;
				}

		 public	void	ReleasedPic(int	resType)
				{
					for(int	i=0;i<loadArraylist.Count;i++)
					{
							Pic	p=(Pic)loadArraylist[i];
							// Removing an entry shifts later entries down, so indexes handed out
							// earlier may point elsewhere afterwards; i-- after RemoveAt re-checks
							// the slot the next entry moved into.
							if(p.picType==Pic.PIC_Image)
							{
								Image	lgImage;
								switch(resType)
								{
										// resType 0 also clears the pixel data of a cached Image; an
										// entry holding action data or a failed (null) load has none.
										case	0:
											lgImage=p.picObject as Image;
											if(lgImage!=null)
												lgImage.texture=null;
										break;
										case	1:
										break;
								}
							p.picObject=null;
							loadArraylist.RemoveAt(i--);
							}
					}
				}

	}
}
