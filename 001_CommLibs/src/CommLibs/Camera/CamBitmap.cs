/*
 * Drives a webcam through DllInvoke from one shared instance and turns its frames into WPF images
 * and saved snapshots. The live path needs its calls in order, because each step checks the flag
 * the previous one set: Init sets binit, CreateMemory needs binit and sets bmemory, and
 * StartCamera needs bmemory and sets bstart. After that, each GetCurrentBuffer writes a frame into
 * the shared section and records its size, CreateBitmapSource wraps the section for an Image
 * control, and StopCamera clears binit and bstart. Snapshots take a separate route: an encoded
 * image is fetched into a Bitmap and saved to TEMP or Pictures, and SaveSanpShot and
 * GetStreamImage read the TEMP file back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Collections;
using System.Threading;

using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using CommLibs.Common;

namespace CommLibs.Camera
{
    public sealed class CamBitmap
    {
        /// <summary>
        /// Created on the first GetIns call and reused after that, so every caller shares the
        /// flags, the section and the frame size below.
        /// </summary>
        private static CamBitmap instance = null;
        public readonly string SNAPSHOT_EXE = "\\SnapShot.exe";
        /// <summary>
        /// Status value that every code-returning DllInvoke call here is compared against.
        /// </summary>
        public readonly uint S_OK = 0x0;

        static UIntPtr HKEY_CURRENT_USER = (UIntPtr)0x80000001;
        /// <summary>
        /// Byte size of the shared section. It is also passed to the buffer calls as the room they
        /// may fill.
        /// </summary>
        private const int CAMERA_DATA_SIZE = 9216100;

        /// <summary>
        /// Only bstop starts true, and nothing in this class sets it to false. Init therefore tries
        /// to initialize on every call, and StopCamera always returns true.
        /// </summary>
        private bool binit, bmemory, bstart, bcamprev, bstop = true;
        /// <summary>
        /// fmh is the section handle that CreateBitmapSource reads from, and mvp is the view
        /// address GetCurrentBuffer writes to. Both stay zero until CreateMemory runs.
        /// </summary>
        private IntPtr fmh = IntPtr.Zero, mvp = IntPtr.Zero;

        /// <summary>
        /// Frame size from the last successful GetCurrentBuffer, used to lay out the section in
        /// CreateBitmapSource.
        /// </summary>
        private int BitmapWidth { get; set; }
        private int BitmapHeight { get; set; }
        /// <summary>
        /// Display size computed by CalArea, set only when StartCamera succeeds.
        /// </summary>
        public double CalculatedWidth { get; set; }
        public double CalculatedHeight { get; set; }

        /// <summary>
        /// Last size read by GetRegWidth and GetRegHeight, falling back to 640 by 480.
        /// </summary>
        uint regWidth = 640; //default setting
        uint regHeight = 480; //default setting

        private CamBitmap()
        {
        }

        public static CamBitmap GetIns()
        {
            if (instance == null) instance = new CamBitmap();
            return instance;
        }

        public bool Init()
        {
            // Both DllInvoke calls must return S_OK. On success bstart is cleared, so StartCamera
            // must run again after every successful Init. If either call fails, binit keeps
            // whatever it held before.
            if (bstop)
            {
                if (DllInvoke.Initialize(IntPtr.Zero) == S_OK)
                {
                    if (DllInvoke.InitializeVideo() == S_OK)
                    {
                        bstart = false;
                        binit = true;
                    }
                }
            }
            return binit;
        }

        /// <summary>
        /// INVALID_HANDLE_VALUE gives a pagefile-backed section of CAMERA_DATA_SIZE bytes.
        /// GetCurrentBuffer writes frames into the view at mvp, and CreateBitmapSource reads them
        /// back through fmh. The section is made once and kept when the camera is started again.
        /// </summary>
        public bool CreateMemory()
        {
            if (binit && fmh == IntPtr.Zero)
            {
                fmh = DllInvoke.CreateFileMapping(DllInvoke.INVALID_HANDLE_VALUE, IntPtr.Zero, DllInvoke.PAGE_READWRITE, 0, CAMERA_DATA_SIZE, null);
                mvp = DllInvoke.MapViewOfFile(fmh, DllInvoke.FILE_MAP_ALL_ACCESS, 0, 0, CAMERA_DATA_SIZE);
                bmemory = true;
            }
            return bmemory;
        }

        public bool StartCamera(double maxWidth, double maxHeight, uint imageWidth, uint imageHeight)
        {
            if (bmemory)
            {
                // RenderWebcam gets the requested frame size, and CalArea later fits that same
                // size inside maxWidth by maxHeight.
                if (DllInvoke.RenderWebcam(imageWidth, imageHeight) == S_OK)
                {
                    // Up to three SetupVideoWindow attempts, with one second slept after each
                    // failure. A window that never comes up blocks the caller for about three
                    // seconds before false is returned.
                    for (int i = 0; i < 3; i++)
                    {
                        if (DllInvoke.SetupVideoWindow(0, 0, 0, 0) == S_OK)
                        {
                            CalArea(maxWidth, maxHeight, imageWidth, imageHeight);
                            bstart = true;
                            break;
                        }
                        Thread.Sleep(1000);
                    }
                }
            }
            return bstart;
        }

        public bool GetCurrentBuffer(bool bMod)
        {
            try
            {
                int cxImage = 0;
                int cyImage = 0;
                int imageSize = CAMERA_DATA_SIZE;

                // bMod picks GetModCurrentBuffer, otherwise GetRawCurrentBuffer; both write into
                // the view at mvp. imageSize goes in as the section size, and cxImage and cyImage
                // come back as the frame size. A nonzero result returns false and leaves the
                // previous BitmapWidth and BitmapHeight in place.
                if (bMod)
                {
                    if (DllInvoke.GetModCurrentBuffer(mvp, ref imageSize, ref cxImage, ref cyImage) != 0) return false;
                }
                else
                {
                    if (DllInvoke.GetRawCurrentBuffer(mvp, ref imageSize, ref cxImage, ref cyImage) != 0) return false;
                }

                BitmapWidth = cxImage;
                BitmapHeight = cyImage;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool CreateBitmapSource(System.Windows.Controls.Image img)
        {
            InteropBitmap bitmapImage = null;
            int width, height;

            // If StartCamera has not succeeded, nothing is drawn and the previous bcamprev is
            // returned.
            if (bstart)
            {
                try
                {
                    width = BitmapWidth;
                    height = BitmapHeight;
                    // The section is read as Bgr32, four bytes a pixel, so the stride is width *
                    // 32 / 8. A 640 by 480 frame has 2560-byte rows and uses 1,228,800 bytes of
                    // the section. Before any frame is fetched the size is zero, the call throws,
                    // and the catch below handles it.
                    bitmapImage = Imaging.CreateBitmapSourceFromMemorySection(fmh, width, height, PixelFormats.Bgr32, width * PixelFormats.Bgr32.BitsPerPixel / 8, 0) as InteropBitmap;
                }
                catch (Exception)
                {
                    bitmapImage = null;
                    bcamprev = false;
                }

                try
                {
                    if (bitmapImage != null)
                    {
                        img.Source = bitmapImage;
                        bcamprev = true;
                    }
                }
                catch (Exception)
                {
                    bcamprev = false;
                }

                // Each call wraps the section in a new InteropBitmap. The full collection, the
                // wait for finalizers and the second collection reclaim earlier frames' bitmaps
                // before the next frame.
                GC.Collect(2);
                GC.WaitForPendingFinalizers();
                GC.Collect(2);
            }

            return bcamprev;
        }

        public bool StopCamera()
        {
            if (binit)
            {
                if (DllInvoke.CloseInterfaces() == S_OK)
                {
                    binit = false;
                    bstart = false;
                    bstop = true;
                }
            }
            return bstop;
        }

        public uint GetRegWidth()
        {
            // The width read is kept only when GetCamWidth succeeds and FindVirtualCameraDevice
            // finds the device; either failing gives 640.
            if (!DllInvoke.GetCamWidth(ref regWidth)) regWidth = 640; //default setting
            if (!DllInvoke.FindVirtualCameraDevice()) regWidth = 640; //default setting
            return regWidth;
        }

        public uint GetRegHeight()
        {
            // Same rule as GetRegWidth, with 480 as the fallback.
            if (!DllInvoke.GetCamHeight(ref regHeight)) regHeight = 480; //default setting
            if (!DllInvoke.FindVirtualCameraDevice()) regHeight = 480; //default setting
            return regHeight;
        }

        public ArrayList GetSortedSize()
        {
            int cxImage = 0;
            int cyImage = 0;
            ArrayList list = new ArrayList();

            // Asks for indices 0 to 99 and stops at the first call that fails or returns 0 by 0,
            // so a gap ends the list. Duplicate sizes are all kept.
            for (int index = 0; index < 100; index++)
            {
                if (DllInvoke.EnumWebcamResolutions(ref cxImage, ref cyImage, index) != S_OK) break;
                if (cxImage != 0 || cyImage != 0)
                {
                    list.Add(new CameraSizeObject(cxImage, cyImage, (cxImage * cyImage)));
                }
                else break;
            }

            // Ordered by pixel count ascending, so 640 by 480 (307,200) comes before 1280 by 720
            // (921,600).
            list.Sort(new CameraAreaComparer());

            return list;
        }

        public bool ContrastInit(ref int clMin, ref int clMax, ref int clDelta, ref int clDefault, ref int contrast)
        {
            bool bret = false;

            // Fills the minimum, maximum, clDelta step and default, then the current value. The
            // result is true only when both calls return S_OK, and the current value is not read
            // if the range call fails. On false, the ref arguments hold whatever the calls wrote.
            if (DllInvoke.GetContrastRange(ref clMin, ref clMax, ref clDelta, ref clDefault) == S_OK)
            {
                if (DllInvoke.GetContrastStatus(ref contrast) == S_OK)
                {
                    bret = true;
                }
            }

            return bret;
        }

        public bool BrightnessInit(ref int blMin, ref int blMax, ref int blDelta, ref int blDefault, ref int brightness)
        {
            bool bret = false;

            // Same two-step pattern as ContrastInit, for brightness.
            if (DllInvoke.GetBrightnessRange(ref blMin, ref blMax, ref blDelta, ref blDefault) == S_OK)
            {
                if (DllInvoke.GetBrightnessStatus(ref brightness) == S_OK)
                {
                    bret = true;
                }
            }

            return bret;
        }

        public bool SaturationInit(ref int slMin, ref int slMax, ref int slDelta, ref int slDefault, ref int saturation)
        {
            bool bret = false;

            // Same two-step pattern as ContrastInit, for saturation.
            if (DllInvoke.GetSaturationRange(ref slMin, ref slMax, ref slDelta, ref slDefault) == S_OK)
            {
                if (DllInvoke.GetSaturationStatus(ref saturation) == S_OK)
                {
                    bret = true;
                }
            }

            return bret;
        }

        public void CalArea(double maxWidth, double maxHeight, double imageWidth, double imageHeight)
        {
            double area;

            //Image Ratio가 설정 Size보다 모두 크거나, 큰 쪽으로 Ratio를 맞추기 위함으로 value는 1보다 크거나 같음
            double widthValue = imageWidth / maxWidth;
            double heightValue = imageHeight / maxHeight;

            // Fitting 1920 by 1080 into 800 by 600 gives 2.4 and 1.8, so area is 2.4 and the
            // result is 800 by 450. An image already inside the limits, such as 640 by 480 into
            // 800 by 600, keeps its size because area stays 1.
            if (heightValue > 1 || widthValue > 1)
            {//가장 큰 값으로 비율을 결정함
                if (heightValue > widthValue)
                {
                    area = heightValue;
                }
                else
                {
                    area = widthValue;
                }
            }
            else
            {
                area = 1;
            }

            CalculatedWidth = imageWidth / area;
            CalculatedHeight = imageHeight / area;
        }
        public void SaveTempSnapshot(int datasize)
        {
            Bitmap bitmap = CreateBitmap(datasize);
            if (bitmap != null)
            {
                // Reads the TEMP value stored for the user rather than the process copy. Any
                // earlier snapshot.bmp there is overwritten; this is the file SaveSanpShot and
                // GetStreamImage read.
                string tempPath = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.User);
                // No format is passed, so the bitmap is written in its decoded format, whatever
                // the .bmp name suggests.
                bitmap.Save(tempPath + "\\snapshot.bmp");
                bitmap.Dispose();
            }
        }

        /// <summary>
        /// The datasize bytes must hold a complete encoded image that Bitmap can decode. If
        /// GetCurrentBuffer returns nonzero, there is no image and null is returned, so the callers
        /// save nothing.
        /// </summary>
        private Bitmap CreateBitmap(int datasize)
        {
            MemoryStream memStream = new MemoryStream();
            // The unmanaged buffer is freed on both branches, and its bytes are copied into a
            // managed array before the free.
            IntPtr unmanagedPointer = Marshal.AllocHGlobal(datasize);

            if (DllInvoke.GetCurrentBuffer(unmanagedPointer, datasize) == 0)
            {
                byte[] byteImage = new byte[datasize];
                Marshal.Copy(unmanagedPointer, byteImage, 0, datasize);
                Marshal.FreeHGlobal(unmanagedPointer);

                memStream.Write(byteImage, 0, datasize);
                memStream.Seek(0, SeekOrigin.Begin);
            }
            else
            {
                Marshal.FreeHGlobal(unmanagedPointer);
                return null;
            }

            // memStream is left open for the returned Bitmap, because GDI+ needs the stream for
            // the bitmap's lifetime. Bytes that do not decode as an image make this constructor
            // throw, and the callers here do not catch it.
            return new Bitmap(memStream);
        }

        public string SaveMyPicture(int datasize)
        {
            // Returns the four-digit number of the saved file, or an empty string when no image
            // was fetched.
            Bitmap bitmap = CreateBitmap(datasize);

            if (bitmap != null)
            {
                string userProfilePath = Environment.GetEnvironmentVariable("USERPROFILE");
                // Searches Pictures and all its subfolders. The four characters after the last
                // "snapshot" in each path are parsed as the number; a name without a number there
                // is passed over.
                string[] files = Directory.GetFiles(userProfilePath + "\\Pictures", "snapshot*.jpg", SearchOption.AllDirectories);
                // GetFiles returns the names in no set order, and the scan needs them ascending by
                // file name, whatever folder holds them.
                Array.Sort(files, (x, y) => string.CompareOrdinal(Path.GetFileName(x), Path.GetFileName(y)));
                string keyword = "snapshot";
                int num = 1;

                foreach (string fullPath in files)
                {
                    int index = fullPath.LastIndexOf(keyword);
                    string filename = fullPath.Substring(index + keyword.Length, 4);
                    // Counts up while the names match 1, 2, 3… and stops at the first mismatch; a
                    // number already counted is passed over. With snapshot0001 and snapshot0002
                    // there, the next file is 0003.
                    int fileNum;
                    if (!int.TryParse(filename, out fileNum) || fileNum < num) continue;
                    if (num == fileNum) num++; else break;
                }

                // Gaps are filled first: with snapshot0001 and snapshot0003 present, the scan
                // stops at 0003 and this writes snapshot0002. The file always lands in Pictures
                // itself, even when the numbers came from subfolders.
                bitmap.Save(userProfilePath + "\\Pictures\\snapshot" + num.ToString("0000") + ".jpg", ImageFormat.Jpeg);
                bitmap.Dispose();
                return num.ToString("0000");
            }
            else return string.Empty;
        }

        public void SaveSanpShot()
        {
            string tempPath = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.User);
            string fullpath = tempPath + "\\snapshot.bmp";

            // Does nothing unless SaveTempSnapshot has left snapshot.bmp in TEMP.
            if (File.Exists(fullpath))
            {
                System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                try
                {
                    dlg.FileName = "";
                    dlg.Filter = "JPEG(*.jpg;*.jpeg)|*.jpeg;*.jpg|BITMAP|*.bmp";
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string ImagePath = dlg.FileName;

                        // FromFile keeps snapshot.bmp open until the image is disposed, whatever
                        // the name or the save gives.
                        using (System.Drawing.Image img = System.Drawing.Image.FromFile(fullpath))
                        {
                            // The extension is matched ignoring case, and a name ending in
                            // anything else saves nothing.
                            if (ImagePath.EndsWith(".jpg", true, null) || ImagePath.EndsWith(".jpeg", true, null))
                            {
                                img.Save(dlg.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                            }
                            else if (ImagePath.EndsWith(".bmp", true, null))
                            {
                                img.Save(dlg.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                            }
                        }
                    }
                }
                finally
                {
                    if (dlg != null) dlg.Dispose();
                }
            }
        }

        public BitmapImage GetStreamImage()
        {
            // FileMode.Open does not create the file, so this throws when snapshot.bmp is missing.
            // The bytes are copied into memory and the file closed before decoding, so the
            // BitmapImage keeps no handle on snapshot.bmp.
            FileStream fs = new FileStream(Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.User) + "\\snapshot.bmp", FileMode.Open);
            byte[] data = new byte[fs.Length];
            fs.Read(data, 0, (int)fs.Length);
            fs.Close();

            MemoryStream ms = new MemoryStream(data);
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.StreamSource = ms;
            bitmap.EndInit();

            return bitmap;
        }
    }

    internal sealed class CameraAreaComparer : IComparer
    {
        /// <summary>
        /// Sorts ascending by Area. Both arguments must be CameraSizeObject, or the casts throw.
        /// </summary>
        public int Compare(Object x, Object y)
        {
            CameraSizeObject a = (CameraSizeObject)x;
            CameraSizeObject b = (CameraSizeObject)y;
            return a.Area - b.Area;
        }
    }
}
