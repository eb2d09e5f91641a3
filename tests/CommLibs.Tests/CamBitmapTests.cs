/*
 * Tests CamBitmap through its full sequence: Init, then CreateMemory, StartCamera,
 * GetCurrentBuffer, the snapshot saves and StopCamera. The camera sizes come from a
 * CameraResolutions line. The tests also cover how the offered sizes are sorted, which picture
 * settings can be read, and how CalArea fits a frame into a box.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using CommLibs.Camera;
using Xunit;

namespace CommLibs.Tests
{
    // CamBitmap over the camdll and kernel32 stand-ins.
    public class CamBitmapTests
    {
        /// <summary>
        /// The sizes are listed out of order so the sort test has work to do.
        /// </summary>
        private const string Camera = "CameraResolutions=1280x720,320x240,640x480";
        private readonly CamBitmap cam = CamBitmap.GetIns();

        /// <summary>
        /// CreateMemory runs only after Init succeeds.
        /// </summary>
        private bool Open()
        {
            return cam.Init() && cam.CreateMemory();
        }

        [Fact]
        public void CaptureRunsFromInitToStop()
        {
            using (StubState state = new StubState(Camera))
            {
                Assert.True(Open());
                Assert.True(cam.StartCamera(184, 128, 640, 480));
                // The calculated height is expected to equal the 128 passed to StartCamera.
                Assert.Equal(128, cam.CalculatedHeight, 3);
                Assert.True(cam.GetCurrentBuffer(false));
                Assert.True(cam.GetCurrentBuffer(true));
                cam.SaveTempSnapshot(640 * 480 * 4 + 100);
                // The temporary snapshot is read from the root of the current drive and must keep
                // the 640 X 480 frame size.
                using (Bitmap snapshot = new Bitmap("\\snapshot.bmp"))
                {
                    Assert.Equal(new Size(640, 480), snapshot.Size);
                }
                Assert.True(cam.StopCamera());
                // Once StopCamera has run, no buffer is returned.
                Assert.False(cam.GetCurrentBuffer(false));
            }
        }

        [Fact]
        public void SavingWithoutAFrameSavesNothing()
        {
            using (StubState state = new StubState(Camera))
            {
                // Without Init or StartCamera, nothing is saved, and SaveMyPicture returns an
                // empty string.
                cam.SaveTempSnapshot(640 * 480 * 4 + 100);
                Assert.False(state.SnapshotSaved);
                Assert.Equal("", cam.SaveMyPicture(640 * 480 * 4 + 100));
            }
        }

        [Fact]
        public void StartCameraFailsWhileTheCameraIsInUse()
        {
            using (StubState state = new StubState(Camera, "CameraInUse=1"))
            {
                Assert.True(Open());
                Assert.False(cam.StartCamera(184, 128, 640, 480));
            }
        }

        [Fact]
        public void StartCameraTriesTheVideoWindowThreeTimes()
        {
            // All three attempts at the video window fail, and each uses up one failure, which
            // leaves the count at 0.
            using (StubState state = new StubState(Camera, "CameraWindowFailures=3"))
            {
                Assert.True(Open());
                Assert.False(cam.StartCamera(184, 128, 640, 480));
                Assert.Equal("0", state["CameraWindowFailures"]);
            }
        }

        /// <summary>
        /// Formats the list as "WxH" entries joined by commas, in list order.
        /// </summary>
        private static string Sizes(ArrayList list)
        {
            return string.Join(",", list.Cast<CameraSizeObject>().Select(s => s.Width + "x" + s.Height));
        }

        [Fact]
        public void SortedSizesGoByAreaAndEndAtTheFirstEmptyEntryOrFailure()
        {
            using (StubState state = new StubState(Camera))
            {
                // The sort is by area, ascending: 76800, then 307200, then 921600.
                Assert.Equal("320x240,640x480,1280x720", Sizes(cam.GetSortedSize()));
            }
            using (StubState state = new StubState("CameraResolutions=1280x720,0x0,320x240"))
            {
                // The 0x0 entry ends the list, so 320x240 after it is dropped.
                Assert.Equal("1280x720", Sizes(cam.GetSortedSize()));
            }
            using (StubState state = new StubState())
            {
                Assert.Equal("", Sizes(cam.GetSortedSize()));
            }
        }

        [Fact]
        public void PictureSettingsNeedBothRangeAndValue()
        {
            // Contrast has both a range and a value, so it succeeds and fills min, max, delta,
            // fallback and value in that order. Brightness has no value and Saturation has no
            // range, so both fail.
            using (StubState state = new StubState("ContrastRange=0,100,1,50", "Contrast=40", "BrightnessRange=0,255,1,128", "Saturation=60"))
            {
                int min = 0, max = 0, delta = 0, fallback = 0, value = 0;
                Assert.True(cam.ContrastInit(ref min, ref max, ref delta, ref fallback, ref value));
                Assert.Equal(new[] { 0, 100, 1, 50, 40 }, new[] { min, max, delta, fallback, value });
                Assert.False(cam.BrightnessInit(ref min, ref max, ref delta, ref fallback, ref value));
                Assert.False(cam.SaturationInit(ref min, ref max, ref delta, ref fallback, ref value));
            }
        }

        [Fact]
        public void CalAreaShrinksToTheBoxAndNeverEnlarges()
        {
            // 1280 X 720 is scaled by 0.5 to fit 640 X 480, giving 640 X 360. 320 X 240 already
            // fits, so it keeps its size.
            cam.CalArea(640, 480, 1280, 720);
            Assert.Equal(new[] { 640.0, 360.0 }, new[] { cam.CalculatedWidth, cam.CalculatedHeight });
            cam.CalArea(640, 480, 320, 240);
            Assert.Equal(new[] { 320.0, 240.0 }, new[] { cam.CalculatedWidth, cam.CalculatedHeight });
        }

        [Fact]
        public void SaveMyPictureTakesTheFirstFreeNumber()
        {
            using (StubState state = new StubState(Camera))
            {
                Assert.True(Open());
                Assert.True(cam.StartCamera(184, 128, 320, 240));
                // Files 0001, 0002 and 0004 exist, along with "snapshot copy.jpg". The first
                // number free is 0003.
                foreach (string number in new[] { "0002", " copy", "0001", "0004" })
                    File.WriteAllText(Path.Combine(state.Profile, "Pictures", "snapshot" + number + ".jpg"), "");
                Assert.Equal("0003", cam.SaveMyPicture(320 * 240 * 4 + 100));
                using (Bitmap picture = new Bitmap(state.Profile + "\\Pictures\\snapshot0003.jpg"))
                {
                    Assert.Equal(new Size(320, 240), picture.Size);
                }
            }
        }
    }
}
