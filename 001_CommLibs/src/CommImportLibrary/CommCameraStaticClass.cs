/*
 * Drives a webcam through native calls on CommDllClass. It fills a ComboBox with the resolutions
 * the camera reports, previews frames through a shared memory section, saves still images, and
 * shows or toggles a camera-mute control based on registry values. InitCameraPreview must run
 * first: it creates the section and maps it into the static fmh and mvp. SetCameraPreview then has
 * each frame written at mvp and wraps fmh as a bitmap, and UnInitCameraPreview releases both and
 * resets them to zero. The SetShowHideButton overloads only set visibility from two registry
 * values; the IsCameraMute overloads read the same values and send a control code to a service
 * through sc.exe.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Runtime.InteropServices;

namespace CommImportLibrary
{
    /// <summary>  
    /// 摄像头类
    /// </summary>
    public static class CommCameraStaticClass
    {
        /// <summary>
        /// One camera resolution, with its pixel count stored in area so the list can be sorted by
        /// size. SetComboBox fills area as width times height.
        /// </summary>
        public class ClassMyObject
        {
            public int width;
            public int height;
            public int area;
            public ClassMyObject(int width, int height, int area)
            {
                this.width = width;
                this.height = height;
                this.area = area;
            }
        }

        /// <summary>
        /// Orders ClassMyObject entries by area, smallest first, for ArrayList.Sort. For example,
        /// 640x480 (307200) comes before 1280x720 (921600) because 307200 - 921600 is negative. Any
        /// other object type in the list makes the cast throw.
        /// </summary>
        private class ClassComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                CommCameraStaticClass.ClassMyObject myObject1 = (CommCameraStaticClass.ClassMyObject)x;
                CommCameraStaticClass.ClassMyObject myObject2 = (CommCameraStaticClass.ClassMyObject)y;
                return myObject1.area - myObject2.area;
            }
        }

        /// <summary>
        /// 相机数据的文件大小
        /// </summary>
        const Int32 CAMERA_DATA_SIZE = 8388608;
        /// <summary>
        /// 物理相机位于 OFF 状态
        /// </summary>
        const UInt32 CAMERA_MUTE_OFF = 0;
        /// <summary>
        /// 物理相机位于 ON 状态
        /// </summary>
        const UInt32 CAMERA_MUTE_ON = 1;
        /// <summary>
        /// 目前正在获取物理相机状态
        /// </summary>
        const UInt32 IS_CAMERA_MUTE = 1;
        /// <summary>
        /// 取回物理相机状态已经成功
        /// </summary>
        const UInt32 S_OK = 0;

        /// <summary>
        /// 文件映射对象句柄
        /// </summary>
        public static IntPtr fmh = IntPtr.Zero;
        /// <summary>
        /// 映射对象的开始映射位置指针
        /// </summary>
        public static IntPtr mvp = IntPtr.Zero;

        /// <summary>
        /// 加载摄像头拍照大小表
        /// </summary>
        /// <param name="snapShotSizeComb">摄像头拍照大小表的变量</param>
        public static void SetComboBox(ComboBox snapShotSizeComb)
        {
            // The initial size decides which entry starts selected. If no reported resolution
            // matches it exactly, SelectedIndex stays -1 and nothing is selected.
            CommCamaraInitialSizeClass initialSize = new CommCamaraInitialSizeClass();
            Int32 IniCamW = initialSize.Width;
            Int32 IniCamH = initialSize.Height;
            Int32 selectIndex = -1;
            Int32 camW = 0, camH = 0;
            ArrayList list = new ArrayList();
            // Asks for at most 100 resolutions by index. The loop stops early at the first index
            // where camW and camH are both 0.
            for (Int32 i = 0; i < 100; i++)
            {
                // A nonzero return disables the ComboBox but does not stop the loop. Whatever camW
                // and camH hold after the call still decides whether to stop or to add an entry.
                if (CommDllClass.EnumWebcamResolutions(ref camW, ref camH, i) != 0) snapShotSizeComb.IsEnabled = false;
                if ((camW == 0) && (camH == 0)) break;
                list.Add(new ClassMyObject(camW, camH, camW * camH));
            }
            Int32 index = 0;
            // Sorting before filling makes the items, and therefore selectIndex, run from smallest
            // to largest pixel count. ArrayList.Sort is not stable, so equal areas such as 640x480
            // and 480x640 have no fixed order.
            list.Sort(new ClassComparer());
            foreach (ClassMyObject myObject in list)
            {
                snapShotSizeComb.Items.Add(new CommComboBoxItemClass(myObject.width, myObject.height));
                // If more than one entry matches the initial size, the last match in sorted order
                // is selected.
                if ((myObject.width == IniCamW) && (myObject.height == IniCamH)) selectIndex = index;
                index++;
            }
            // With no resolutions at all, the ComboBox is disabled and SelectedIndex is set to -1.
            if (snapShotSizeComb.Items.Count == 0) snapShotSizeComb.IsEnabled = false;
            snapShotSizeComb.SelectedIndex = selectIndex;
        }

        /// <summary>
        /// 当预览摄像头时调用，为摄像头预览创建共享内存
        /// </summary>
        public static void InitCameraPreview()
        {
            // Creates an unnamed, page-file-backed read-write section of 8388608 bytes (8 MiB);
            // passing INVALID_HANDLE_VALUE as the file handle is what makes it memory-only. The
            // whole section is then mapped into mvp, and SetCameraPreview relies on both handles
            // existing.
            fmh = CommDllClass.CreateFileMapping(CommDllClass.INVALID_HANDLE_VALUE, IntPtr.Zero, CommDllClass.PAGE_READWRITE, 0, CAMERA_DATA_SIZE, null);
            //映射内存文件
            mvp = CommDllClass.MapViewOfFile(fmh, CommDllClass.FILE_MAP_ALL_ACCESS, 0, 0, CAMERA_DATA_SIZE);
        }

        /// <summary>
        /// 当预览摄像头关闭时，释放内存文件
        /// </summary>
        public static void UnInitCameraPreview()
        {
            // Unmaps the view before closing the section handle. The zero checks mean a call
            // before InitCameraPreview, or a second call in a row, does nothing.
            if (mvp != IntPtr.Zero) CommDllClass.UnmapViewOfFile(mvp);
            if (fmh != IntPtr.Zero) CommDllClass.CloseHandle(fmh);
            // Resetting both to zero marks them as released, so the checks above hold on the next
            // call.
            fmh = IntPtr.Zero;
            mvp = IntPtr.Zero;
        }

        /// <summary>
        /// 获得摄像头预览图
        /// </summary>
        /// <param name="CameraImage">预览窗口</param>
        public static void SetCameraPreview(Image CameraImage)
        {
            InteropBitmap src = null;
            // Every exception inside is swallowed, so a failed frame leaves the image as it was.
            try
            {
                // dataSize passes in the section size, so the native call knows how many bytes
                // it may write at mvp.
                Int32 camW = 0, camH = 0, dataSize = CAMERA_DATA_SIZE;
                // The native call fills the mapped view through mvp and reports the frame's width
                // and height. Any nonzero result returns before the Source is replaced and before
                // the garbage collection below.
                uint err = CommDllClass.GetRawCurrentBuffer(mvp, ref dataSize, ref camW, ref camH);
                if (err != 0) return;
                // The bitmap reads the same section through fmh at offset 0 as 32-bit BGR pixels.
                // The stride is width times 4 bytes: a 640-pixel-wide frame gives 640 * 32 / 8 =
                // 2560 bytes per row.
                src = Imaging.CreateBitmapSourceFromMemorySection(fmh, camW, camH,
                PixelFormats.Bgr32, camW * PixelFormats.Bgr32.BitsPerPixel / 8, 0) as InteropBitmap;
                CameraImage.Source = src;
            }
            catch (Exception)
            {
            }
            src = null;
            // A full collection, a wait for finalizers, then a second collection, so objects
            // released by finalizers are reclaimed as well. This runs after every successful or
            // throwing frame.
            GC.Collect(GC.MaxGeneration);
            GC.WaitForPendingFinalizers();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// 获得摄像头拍照文件
        /// </summary>
        /// <param name="snapShotSizeComb">摄像头拍照大小表的变量</param>
        public static void TakeSnapShot(ComboBox snapShotSizeComb)
        {
            // Needs a selected item. With SelectedIndex at -1, comItem is null and nothing is
            // saved.
            CommComboBoxItemClass comItem = (CommComboBoxItemClass)snapShotSizeComb.SelectedItem;
            if (comItem == null) return;
            // The buffer length is 4 bytes per pixel plus 100. A 1280x720 selection asks for 1280
            // * 720 * 4 + 100 = 3686500 bytes.
            Int32 datasize = comItem.Width * comItem.Height * 4 + 100;
            SaveTempSnapshot(datasize);
        }

        /// <summary>
        /// 保存摄像头文件为TEMP下的snapshot.bmp文件
        /// </summary>
        /// <param name="datasize">摄像头文件大小</param>
        public static void SaveTempSnapshot(Int32 datasize)
        {
            // The unmanaged buffer is freed on the error path and right after the copy, so it
            // lives only between these two points.
            IntPtr ip = Marshal.AllocHGlobal(datasize);
            //从非托管内存中把数据复制到字节数组中
            uint err = CommDllClass.GetCurrentBuffer(ip, datasize);
            // A nonzero result means no image: no file is written and the method returns quietly.
            if (err != 0)
            {
                Marshal.FreeHGlobal(ip);
                return;
            }

            Byte[] byteImage = new Byte[datasize];
            Marshal.Copy(ip, byteImage, 0, datasize);
            Marshal.FreeHGlobal(ip);
            MemoryStream imgStream = new MemoryStream();
            imgStream.Write(byteImage, 0, datasize);
            // Rewinds the stream so Bitmap reads from the first byte; after Write the position is
            // at the end.
            imgStream.Seek(0, SeekOrigin.Begin);

            // Bitmap decodes the bytes as an image file, so the buffer from GetCurrentBuffer has
            // to hold an encoded image with its header, not bare pixels.
            System.Drawing.Bitmap bits = new System.Drawing.Bitmap(imgStream);
            // TEMP is read from the user-level environment settings rather than this process's
            // block. The file name is fixed, so every call targets the same file.
            String systemTempPath = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.User);
            bits.Save(systemTempPath + "\\snapshot.bmp");
            bits.Dispose();
        }

        /// <summary>
        /// 保存摄像头文件到图片的我的图片文件夹下
        /// </summary>
        /// <param name="datasize">摄像头文件大小</param>
        /// <returns>添加的图片文件的编号</returns>
        public static string SaveSnapshotMyPicture(Int32 datasize)
        {
            // Same buffer handling as SaveTempSnapshot, except that a failed GetCurrentBuffer
            // returns an empty string instead of a number.
            IntPtr ip = Marshal.AllocHGlobal(datasize);
            //从非托管内存中把数据复制到字节数组中
            uint err = CommDllClass.GetCurrentBuffer(ip, datasize);
            if (err != 0)
            {
                Marshal.FreeHGlobal(ip);
                return string.Empty;
            }

            Byte[] byteImage = new Byte[datasize];
            Marshal.Copy(ip, byteImage, 0, datasize);
            Marshal.FreeHGlobal(ip);
            MemoryStream imgStream = new MemoryStream();
            imgStream.Write(byteImage, 0, datasize);
            imgStream.Seek(0, SeekOrigin.Begin);

            System.Drawing.Bitmap bits = new System.Drawing.Bitmap(imgStream);
            // The search covers Pictures and all its subfolders, but the new file is always saved
            // directly in Pictures.
            String systemPath = Environment.GetEnvironmentVariable("USERPROFILE");
            String[] files = Directory.GetFiles(systemPath + "\\Pictures", "snapshot*.jpg", SearchOption.AllDirectories);
            // GetFiles returns the names in no set order, and the scan needs them ascending by file
            // name, whatever folder holds them.
            Array.Sort(files, (x, y) => String.CompareOrdinal(Path.GetFileName(x), Path.GetFileName(y)));
            String searchStr = "snapshot";
            // Finds the first gap in a run starting at 0001: files 0001, 0002 and 0004 give 0003.
            Int32 num = 1;
            foreach (String sfile in files)
            {
                Int32 checkStart = sfile.LastIndexOf(searchStr);
                // Takes the four characters after the last "snapshot" in the full path. A name
                // without a number there, or with a number already counted, is passed over.
                String s = sfile.Substring(checkStart + searchStr.Length, 4);
                Int32 fileNum;
                if (!Int32.TryParse(s, out fileNum) || fileNum < num) continue;
                // With no gap, num ends one past the last number in the run; for example, 0001 and
                // 0002 give 0003. With no matching files, num stays 0001.
                if (num != fileNum) break;
                num++;
            }
            // The file is saved as JPEG, named with num as four digits, and that same string is
            // returned. Above 9999, the "0000" format simply prints more digits.
            bits.Save(systemPath + "\\Pictures\\snapshot" + num.ToString("0000") + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
            bits.Dispose();
            return num.ToString("0000");
        }

        /// <summary>
        /// 设置显示控制物理摄像头按钮的可视性
        /// </summary>
        /// <param name="showButton">显示摄像头按钮</param>
        /// <param name="hideButton">隐藏摄像头按钮</param>
        public static void SetShowHideButton(Button showButton, Button hideButton)
        {
            // Both registry values must be read successfully for either button to show. Only a
            // Capability equal to CAMERA_MUTE_ON lets CurrentState decide which button appears.
            UInt32 dwCapability = 0, dwCurrentState = 0;
            // 0x80000002 is the predefined HKEY_LOCAL_MACHINE handle value, passed as a UIntPtr to
            // the native registry reader.
            UIntPtr HKEY_LOCAL_MACHINE = (UIntPtr)0x80000002;
            Boolean isRegDwordCap = CommDllClass.GetRegistryDWORD(HKEY_LOCAL_MACHINE, @"SYSTEM\CurrentControlSet\services\EVRITRA.CAMMUTE\Parameters",
                "Capability", ref dwCapability);
            Boolean isRegDwordCurState = CommDllClass.GetRegistryDWORD(HKEY_LOCAL_MACHINE, @"SYSTEM\CurrentControlSet\services\EVRITRA.CAMMUTE\Parameters",
                "CurrentState", ref dwCurrentState);

            //无相机Mute权限,隐藏Mute按钮
            if ((isRegDwordCap == false) || (isRegDwordCurState == false))
            {
                showButton.Visibility = Visibility.Collapsed;
                hideButton.Visibility = Visibility.Collapsed;
            }
            else if (dwCapability == CAMERA_MUTE_ON)
            {
                // CurrentState ON shows only showButton and OFF shows only hideButton. Any other
                // state hides both.
                if (dwCurrentState == CAMERA_MUTE_ON)
                {
                    showButton.Visibility = Visibility.Visible;
                    hideButton.Visibility = Visibility.Collapsed;
                }
                else if (dwCurrentState == CAMERA_MUTE_OFF)
                {
                    showButton.Visibility = Visibility.Collapsed;
                    hideButton.Visibility = Visibility.Visible;
                }
                else
                {
                    showButton.Visibility = Visibility.Collapsed;
                    hideButton.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                showButton.Visibility = Visibility.Collapsed;
                hideButton.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 重载SetShowHideButton
        /// </summary>
        /// <param name="showButton">Image类型，显示摄像头按钮</param>
        /// <param name="hideButton">Image类型，隐藏摄像头按钮</param>
        public static void SetShowHideButton(Image showButton, Image hideButton)
        {
            // Same decision as the Button overload, applied to Image controls.
            UInt32 dwCapability = 0, dwCurrentState = 0;
            UIntPtr HKEY_LOCAL_MACHINE = (UIntPtr)0x80000002;
            Boolean isRegDwordCap = CommDllClass.GetRegistryDWORD(HKEY_LOCAL_MACHINE, @"SYSTEM\CurrentControlSet\services\EVRITRA.CAMMUTE\Parameters",
                "Capability", ref dwCapability);
            Boolean isRegDwordCurState = CommDllClass.GetRegistryDWORD(HKEY_LOCAL_MACHINE, @"SYSTEM\CurrentControlSet\services\EVRITRA.CAMMUTE\Parameters",
                "CurrentState", ref dwCurrentState);

            //无相机Mute权限,隐藏Mute按钮
            if ((isRegDwordCap == false) || (isRegDwordCurState == false))
            {
                showButton.Visibility = Visibility.Collapsed;
                hideButton.Visibility = Visibility.Collapsed;
            }
            else if (dwCapability == CAMERA_MUTE_ON)
            {
                if (dwCurrentState == CAMERA_MUTE_ON)
                {
                    showButton.Visibility = Visibility.Visible;
                    hideButton.Visibility = Visibility.Collapsed;
                }
                else if (dwCurrentState == CAMERA_MUTE_OFF)
                {
                    showButton.Visibility = Visibility.Collapsed;
                    hideButton.Visibility = Visibility.Visible;
                }
                else
                {
                    showButton.Visibility = Visibility.Collapsed;
                    hideButton.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                showButton.Visibility = Visibility.Collapsed;
                hideButton.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 重载SetShowHideButton
        /// </summary>
        ///<param name="showButton">Image类型，显示摄像头按钮</param>
        ///<param name="hideButton">Image类型，隐藏摄像头按钮</param>
        ///<param name="showText">TextBlock类型，显示摄像头文本</param>
        ///<param name="hideText">TextBlock类型，隐藏摄像头文本</param>
        public static void SetShowHideButton(Image showButton, Image hideButton, TextBlock showText, TextBlock hideText)
        {
            // Same decision again, with each TextBlock following its image: showText with
            // showButton and hideText with hideButton.
            UInt32 dwCapability = 0, dwCurrentState = 0;
            UIntPtr HKEY_LOCAL_MACHINE = (UIntPtr)0x80000002;
            Boolean isRegDwordCap = CommDllClass.GetRegistryDWORD(HKEY_LOCAL_MACHINE, @"SYSTEM\CurrentControlSet\services\EVRITRA.CAMMUTE\Parameters",
                "Capability", ref dwCapability);
            Boolean isRegDwordCurState = CommDllClass.GetRegistryDWORD(HKEY_LOCAL_MACHINE, @"SYSTEM\CurrentControlSet\services\EVRITRA.CAMMUTE\Parameters",
                "CurrentState", ref dwCurrentState);

            //无相机Mute权限,隐藏Mute按钮
            if ((isRegDwordCap == false) || (isRegDwordCurState == false))
            {
                showButton.Visibility = Visibility.Collapsed;
                hideButton.Visibility = Visibility.Collapsed;
                showText.Visibility = Visibility.Collapsed;
                hideText.Visibility = Visibility.Collapsed;
            }
            else if (dwCapability == CAMERA_MUTE_ON)
            {
                if (dwCurrentState == CAMERA_MUTE_ON)
                {
                    showButton.Visibility = Visibility.Visible;
                    showText.Visibility = Visibility.Visible;
                    hideButton.Visibility = Visibility.Collapsed;
                    hideText.Visibility = Visibility.Collapsed;
                }
                else if (dwCurrentState == CAMERA_MUTE_OFF)
                {
                    showButton.Visibility = Visibility.Collapsed;
                    showText.Visibility = Visibility.Collapsed;
                    hideButton.Visibility = Visibility.Visible;
                    hideText.Visibility = Visibility.Visible;
                }
                else
                {
                    showButton.Visibility = Visibility.Collapsed;
                    hideButton.Visibility = Visibility.Collapsed;
                    showText.Visibility = Visibility.Collapsed;
                    hideText.Visibility = Visibility.Collapsed;
                }
            }
            else //无相机Mute权限,隐藏Mute按钮
            {
                showButton.Visibility = Visibility.Collapsed;
                hideButton.Visibility = Visibility.Collapsed;
                showText.Visibility = Visibility.Collapsed;
                hideText.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 是否映射为映射切换系统相机状态
        /// </summary>
        /// <param name="showButton">显示摄像头按钮</param>
        /// <param name="hideButton">隐藏摄像头按钮</param>
        public static void IsCameraMute(Button showButton, Button hideButton)
        {
            // Reads the same two values but, instead of choosing a visible button, asks the
            // service to change state through sc.exe. Visibility changes only when a value is
            // missing or the capability or state is unrecognised.
            UInt32 dwCapability = 0, dwCurrentState = 0;
            UIntPtr HKEY_LOCAL_MACHINE = (UIntPtr)0x80000002;
            Boolean isRegDwordCap = CommDllClass.GetRegistryDWORD(HKEY_LOCAL_MACHINE, @"SYSTEM\CurrentControlSet\services\EVRITRA.CAMMUTE\Parameters",
                "Capability", ref dwCapability);
            Boolean isRegDwordCurState = CommDllClass.GetRegistryDWORD(HKEY_LOCAL_MACHINE, @"SYSTEM\CurrentControlSet\services\EVRITRA.CAMMUTE\Parameters",
                "CurrentState", ref dwCurrentState);
            //无相机Mute权限,隐藏Mute按钮
            if ((isRegDwordCap == false) || (isRegDwordCurState == false))
            {
                showButton.Visibility = Visibility.Collapsed;
                hideButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                // sc.exe runs in a hidden window. Any exception from starting it or waiting for it
                // lands in the catch blocks below.
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                startInfo.FileName = "sc.exe";

                if (dwCapability == CAMERA_MUTE_ON)
                {
                    if (dwCurrentState == CAMERA_MUTE_ON)
                    {
                        try
                        {
                            // With CurrentState ON, "sc control" sends code 131 to the service.
                            // WaitForExit blocks the calling thread until sc.exe ends, and on
                            // success the buttons are left untouched.
                            startInfo.Arguments = @"control EVRITRA.CAMMUTE 131";
                            using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(startInfo)) process.WaitForExit();
                        }
                        catch (Exception)
                        {
                            // On failure both buttons are disabled and dimmed to half opacity but
                            // stay visible.
                            showButton.IsEnabled = false;
                            hideButton.IsEnabled = false;
                            showButton.Opacity = 0.5;
                            hideButton.Opacity = 0.5;
                        }
                    }
                    else if (dwCurrentState == CAMERA_MUTE_OFF)
                    {
                        try
                        {
                            // With CurrentState OFF, the code sent is 130 instead.
                            startInfo.Arguments = @"control EVRITRA.CAMMUTE 130";
                            using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(startInfo)) process.WaitForExit();
                        }
                        catch
                        {
                            showButton.IsEnabled = false;
                            hideButton.IsEnabled = false;
                            showButton.Opacity = 0.5;
                            hideButton.Opacity = 0.5;
                        }
                    }
                    else
                    {
                        // An unrecognised state collapses both buttons and sends no command.
                        showButton.Visibility = Visibility.Collapsed;
                        hideButton.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    showButton.Visibility = Visibility.Collapsed;
                    hideButton.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 重载IsCameraMute
        /// </summary>
        /// <param name="showButton">Image类型，显示摄像头按钮</param>
        /// <param name="hideButton">Image类型，隐藏摄像头按钮</param>
        public static void IsCameraMute(Image showButton, Image hideButton)
        {
            // Same flow as the Button overload. Image also has IsEnabled and Opacity, so a failure
            // dims both images the same way.
            UInt32 dwCapability = 0, dwCurrentState = 0;
            UIntPtr HKEY_LOCAL_MACHINE = (UIntPtr)0x80000002;
            Boolean isRegDwordCap = CommDllClass.GetRegistryDWORD(HKEY_LOCAL_MACHINE, @"SYSTEM\CurrentControlSet\services\EVRITRA.CAMMUTE\Parameters",
                "Capability", ref dwCapability);
            Boolean isRegDwordCurState = CommDllClass.GetRegistryDWORD(HKEY_LOCAL_MACHINE, @"SYSTEM\CurrentControlSet\services\EVRITRA.CAMMUTE\Parameters",
                "CurrentState", ref dwCurrentState);
            //无相机Mute权限,隐藏Mute按钮
            if ((isRegDwordCap == false) || (isRegDwordCurState == false))
            {
                showButton.Visibility = Visibility.Collapsed;
                hideButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                startInfo.FileName = "sc.exe";

                if (dwCapability == CAMERA_MUTE_ON)
                {
                    if (dwCurrentState == CAMERA_MUTE_ON)
                    {
                        try
                        {
                            startInfo.Arguments = @"control EVRITRA.CAMMUTE 131";
                            using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(startInfo)) process.WaitForExit();
                        }
                        catch (Exception)
                        {
                            showButton.IsEnabled = false;
                            hideButton.IsEnabled = false;
                            showButton.Opacity = 0.5;
                            hideButton.Opacity = 0.5;
                        }
                    }
                    else if (dwCurrentState == CAMERA_MUTE_OFF)
                    {
                        try
                        {
                            startInfo.Arguments = @"control EVRITRA.CAMMUTE 130";
                            using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(startInfo)) process.WaitForExit();
                        }
                        catch
                        {
                            showButton.IsEnabled = false;
                            hideButton.IsEnabled = false;
                            showButton.Opacity = 0.5;
                            hideButton.Opacity = 0.5;
                        }
                    }
                    else
                    {
                        showButton.Visibility = Visibility.Collapsed;
                        hideButton.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    showButton.Visibility = Visibility.Collapsed;
                    hideButton.Visibility = Visibility.Collapsed;
                }
            }
        }

    }
}
