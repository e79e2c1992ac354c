using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelneNia
{
	public class LoopDrawer
	{
		public FRM_MelneNia that;
		public bool firstTimeDrawWholeSong;

		public LoopDrawer(FRM_MelneNia _melneNia)
		{
			that = _melneNia;
		}

		public void DrawBitmaps()
		{
		}

		public void ColourBackground(PictureBox box, Bitmap bitmap, int start, int end, int height, Color fromWave, Color fromBack, Color toWave, Color toBack)
		{
		}

		public void ColourBackground(PictureBox box, int slot, Color from, Color to, Bitmap bitmap, int slots)
		{
		}

		public void ColourStartBitmap(PictureBox box, Color from, Color to, Bitmap bitmap)
		{
		}

		public void ColourEndBitmap(PictureBox box, Color from, Color to, Bitmap bitmap)
		{
		}

		public int calculateStartPosition()
		{
			return 0;
		}

		public int calculateEndPosition()
		{
			return 0;
		}
	}
}
