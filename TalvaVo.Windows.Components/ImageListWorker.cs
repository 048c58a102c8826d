using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace TalvaVo.Windows.Components
{
	/// <summary>
	/// Komponent obsługi list obrazów.
	/// </summary>
	public class ImageListWorker : System.ComponentModel.Component
	{
		#region private definitions

		private ImageList					ilsVar;			// lista obrazów
		private ArrayList					arrListVar;		// elementy niewykorzystane
		private ImageList					ilsDefaultVar;	// domyślna lista obrazów
		
		#endregion

		#region public properties

		/// <summary>
		/// Domyślna lista obrazów.
		/// </summary>
		public ImageList DefaultImageList
		{
			get
			{
				return ilsDefaultVar;
			}
			set
			{
				SetDefaultImageList(value);
			}
		}

		/// <summary>
		/// Wszystkie obrazy.
		/// </summary>
		public ImageList ImageList
		{
			get
			{
				return ilsVar;
			}
		}

		/// <summary>
		/// Rozmiar obrazów w pikselach.
		/// </summary>
		public Size ImageSize
		{
			get
			{
				return ilsVar.ImageSize;
			}
			set
			{
				ilsVar.ImageSize = value;
			}
		}

		/// <summary>
		/// Kolor przezroczystości.
		/// </summary>
		public Color TransparentColor
		{
			get
			{
				return ilsVar.TransparentColor;
			}
			set
			{
				ilsVar.TransparentColor = value;
			}
		}

		#endregion
		#region ctors

		/// <summary>
		/// Constructor.
		/// </summary>
		public ImageListWorker() : this(null)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="ilsDefault">Domyślna lista obrazów.</param>
		public ImageListWorker(ImageList ilsDefault)
		{
			// Freed slot indexes are kept here and reused before the list grows, so indexes
			// already handed out stay valid.
			arrListVar = new ArrayList();
			ilsDefaultVar = ilsDefault;
			ilsVar = new ImageList();
			// Set before any image is added; the depth applies to every image in the list.
			ilsVar.ColorDepth = ColorDepth.Depth24Bit;
			if (ilsDefaultVar != null)
			{
				// Size and transparency are taken from the default list before its images are
				// copied in.
				ilsVar.ImageSize = ilsDefaultVar.ImageSize;
				ilsVar.TransparentColor = ilsDefaultVar.TransparentColor;
				// Default images take indexes 0 to N-1, so images added later start at N.
				CopyDefaultImages();
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="imgSize">Rozmiar obrazów.</param>
		/// <param name="transparentColor">Kolor przezroczystości.</param>
		public ImageListWorker(Size imgSize, Color transparentColor)
		{
			arrListVar = new ArrayList();
			ilsDefaultVar = null;
			ilsVar = new ImageList();
			ilsVar.ColorDepth = ColorDepth.Depth24Bit;
			ilsVar.ImageSize = imgSize;
			ilsVar.TransparentColor = transparentColor;
		}
		#endregion

		#region public methods

		/// <summary>
		/// Dodaje obraz do listy.
		/// </summary>
		/// <param name="img">Image object.</param>
		/// <returns>Indeks obrazu.</returns>
		public int AddImage(Image img)
		{
			return AddImage(img, ilsVar.TransparentColor);
		}

		/// <summary>
		/// Dodaje obraz do listy.
		/// </summary>
		/// <param name="img">Image object.</param>
		/// <param name="transparentColor">Kolor przezroczystości.</param>
		/// <returns>Indeks obrazu.</returns>
		public int AddImage(Image img, Color transparentColor)
		{
			int res;

			// With no freed slot the image is appended; otherwise the oldest freed index is reused
			// first.
			if (arrListVar.Count == 0)
			{
				res = ilsVar.Images.Add(img, transparentColor);
			}
			else
			{
				res = (int)arrListVar[0];
				// A reused slot gets no per-image transparent colour; the argument only applies
				// when appending.
				ilsVar.Images[res] = img;
				arrListVar.RemoveAt(0);
			}
			return res;
		}

		/// <summary>
		/// Kasuje wszystkie obrazy.
		/// </summary>
		public void ClearImages()
		{
			ilsVar.Images.Clear();
			// Freed indexes refer to the old contents, so they are dropped together with the
			// images.
			arrListVar.Clear();
			if (ilsDefaultVar != null)
			{
				CopyDefaultImages();
			}
		}

		/// <summary>
		/// Kasuje dany obraz.
		/// </summary>
		/// <param name="index">Indeks obrazu</param>
		public void RemoveImage(int index)
		{
			// Indexes below the default image count belong to the default images and are never
			// freed; with 5 defaults, RemoveImage(3) does nothing and RemoveImage(7) frees slot 7.
			if (ilsDefaultVar == null || index >= ilsDefaultVar.Images.Count)
			{
				// The image stays in the list; only its index is marked for reuse by the next
				// AddImage.
				arrListVar.Add(index);
			}
		}
		#endregion

		#region private methods

		/// <summary>
		/// Kopiuje domyślne obrazy do obrazów wykorzystywanych.
		/// </summary>
		private void CopyDefaultImages()
		{
			ImageList.ImageCollection colSource = ilsDefaultVar.Images;
			ImageList.ImageCollection colDest = ilsVar.Images;
			for (int i = 0; i < colSource.Count; i++)
			{
				colDest.Add(colSource[i]);
			}
		}

		/// <summary>
		/// Ustawia domyślną listę obrazów.
		/// </summary>
		/// <param name="ilsDefault">ImageList object.</param>
		private void SetDefaultImageList(ImageList ilsDefault)
		{
			// Setting the same list again does nothing, so existing images keep their indexes.
			if (DefaultImageList != ilsDefault)
			{
				ilsDefaultVar = ilsDefault;
				ImageList.ImageCollection colDest = ilsVar.Images;
				// Every image is removed, including ones added through AddImage, and any index
				// handed out earlier no longer points to that image.
				colDest.Clear();
				arrListVar.Clear();
				if (ilsDefaultVar != null)
				{
					// Size and colour are applied before the copy so the copied images take the
					// default list's size.
					ImageSize = ilsDefaultVar.ImageSize;
					TransparentColor = ilsDefaultVar.TransparentColor;
					ImageList.ImageCollection colSource = ilsDefaultVar.Images;
					for (int i = 0; i < colSource.Count; i++)
					{
						colDest.Add(colSource[i]);
					}
				}
			}
		}
		#endregion
	}
}
