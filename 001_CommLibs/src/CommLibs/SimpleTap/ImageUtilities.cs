/*
 * Converts a System.Drawing image to a WPF bitmap and assigns it to a WPF Image control, returning
 * false on null input or on any exception.
 */
using System;
using System.Windows.Controls;
using System.Drawing;

namespace CommLibs.SimpleTap {
	public static class ImageUtilities {
		/// <summary>
		/// Releases the GDI bitmap handle that GetHbitmap creates; the garbage collector does not
		/// free such handles.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("gdi32.dll")]
		private static extern bool DeleteObject(IntPtr hObject);

		/// <summary>
		/// imgDest is passed by ref, but only its Source is changed.
		/// </summary>
		public static bool setImage(ref System.Windows.Controls.Image imgDest, System.Drawing.Image imgSrc) {
			bool isSucc = false;
			try {
				if (null != imgSrc && null != imgDest) {
					// The copy is disposed and its GDI bitmap deleted after the conversion, and
					// destination does not depend on either.
					using (Bitmap tBitmap = new Bitmap(imgSrc)) {
						IntPtr hBitmap = tBitmap.GetHbitmap();
						System.Windows.Media.Imaging.BitmapSource destination = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
								hBitmap,
								IntPtr.Zero,
								System.Windows.Int32Rect.Empty,
								System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
						DeleteObject(hBitmap);

						imgDest.Source = destination;
						isSucc = true;
					}
				}
			} catch (Exception) {}

			return isSucc;
		}
	}

}
