using System;
using System.Windows.Controls;
using System.Drawing;

namespace CommLibs.SimpleTap {
	public static class ImageUtilities {
		/// <summary>
		/// Returns false when either image is null or the conversion throws; imgDest keeps its old
		/// source then.
		/// </summary>
		public static bool setImage(ref System.Windows.Controls.Image imgDest, System.Drawing.Image imgSrc) {
			bool isSucc = false;
			try {
				if (null != imgSrc && null != imgDest) {
					// The copy is disposed after the conversion, and destination does not depend
					// on it.
					using (Bitmap tBitmap = new Bitmap(imgSrc)) {
						System.Windows.Media.Imaging.BitmapSource destination = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
								tBitmap.GetHbitmap(),
								IntPtr.Zero,
								System.Windows.Int32Rect.Empty,
								System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

						imgDest.Source = destination;
						isSucc = true;
					}
				}
			} catch (Exception) {}

			return isSucc;
		}
	}

}
