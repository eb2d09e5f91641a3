/*
 * Tests CommCameraStaticClass's snapshot saving and preview memory, each inside a fresh StubState
 * that closes the camera and deletes its folder afterwards. OpenCamera brings the camera up
 * through CommDllClass, then the static class is asked to save or map a frame. Buffer sizes passed
 * in are width × height × 4 bytes plus 100 spare.
 */
using System;
using System.Drawing;
using System.IO;
using CommImportLibrary;
using Xunit;

namespace CommLibs.Tests
{
    // CommCameraStaticClass over the camdll and kernel32 stand-ins.
    public class SnapshotCameraTests
    {
        /// <summary>
        /// The camera's offered resolutions; each test renders at one of them.
        /// </summary>
        private const string Camera = "CameraResolutions=320x240,640x480,1280x720";

        // The camera opened and rendering as SnapShot's handlers do it.
        private static void OpenCamera(uint width, uint height)
        {
            // Each call returns 0 on success, and the order matters: initialize, then video, then
            // render, then the window.
            Assert.Equal(0u, CommDllClass.Initialize(IntPtr.Zero));
            Assert.Equal(0u, CommDllClass.InitializeVideo());
            Assert.Equal(0u, CommDllClass.RenderWebcam(width, height));
            Assert.Equal(0u, CommDllClass.SetupVideoWindow(0, 0, 0, 0));
        }

        [Fact]
        public void SaveTempSnapshotWritesTheRenderedFrame()
        {
            using (StubState state = new StubState(Camera))
            {
                OpenCamera(640, 480);
                // 640 × 480 × 4 + 100 = 1228900 bytes, room for one four-byte-per-pixel frame.
                CommCameraStaticClass.SaveTempSnapshot(640 * 480 * 4 + 100);
                using (Bitmap snapshot = new Bitmap("\\snapshot.bmp"))
                {
                    Assert.Equal(new Size(640, 480), snapshot.Size);
                }
            }
        }

        [Fact]
        public void SaveTempSnapshotSavesNothingWithoutAFrame()
        {
            using (StubState state = new StubState(Camera))
            {
                // Without OpenCamera no frame was rendered, so no bitmap may appear.
                CommCameraStaticClass.SaveTempSnapshot(640 * 480 * 4 + 100);
                Assert.False(state.SnapshotSaved);
            }
        }

        [Fact]
        public void SaveSnapshotMyPictureTakesTheFirstFreeNumber()
        {
            using (StubState state = new StubState(Camera))
            {
                OpenCamera(320, 240);
                Assert.Equal("0001", CommCameraStaticClass.SaveSnapshotMyPicture(320 * 240 * 4 + 100));

                // Leaves 0001, 0002 and 0004 taken plus a non-numbered name, so the lowest free
                // number is 0003, not one past the highest.
                foreach (string number in new[] { "0004", "0001", " copy", "0002" })
                    File.WriteAllText(Path.Combine(state.Profile, "Pictures", "snapshot" + number + ".jpg"), "");
                Assert.Equal("0003", CommCameraStaticClass.SaveSnapshotMyPicture(320 * 240 * 4 + 100));
                using (Bitmap picture = new Bitmap(state.Profile + "\\Pictures\\snapshot0003.jpg"))
                {
                    Assert.Equal(new Size(320, 240), picture.Size);
                }
            }
        }

        [Fact]
        public void PreviewMemoryTakesARawFrameAndIsFreedOnce()
        {
            using (StubState state = new StubState(Camera))
            {
                OpenCamera(1280, 720);
                CommCameraStaticClass.InitCameraPreview();
                Assert.NotEqual(IntPtr.Zero, CommCameraStaticClass.fmh);
                // size goes in as the buffer capacity, 8 × 1024 × 1024, and comes back as the
                // bytes filled: 1280 × 720 × 4 = 3686400.
                int size = 8388608, width = 0, height = 0;
                Assert.Equal(0u, CommDllClass.GetRawCurrentBuffer(CommCameraStaticClass.mvp, ref size, ref width, ref height));
                Assert.Equal(new[] { 1280, 720, 1280 * 720 * 4 }, new[] { width, height, size });

                CommCameraStaticClass.UnInitCameraPreview();
                Assert.Equal(IntPtr.Zero, CommCameraStaticClass.fmh);
                Assert.Equal(IntPtr.Zero, CommCameraStaticClass.mvp);
                // A second release, after both handles are already zero, must not throw.
                CommCameraStaticClass.UnInitCameraPreview();
            }
        }
    }
}
