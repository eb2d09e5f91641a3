/*
 * Opens the camera, prints each size it offers, starts it at the stored width and height, and
 * saves one frame if a buffer is returned. The order matters: Init and CreateMemory must both
 * succeed before StartCamera, and StopCamera runs on every path once StartCamera has been tried.
 * The process returns 1 on any failure and 0 once the snapshot is saved.
 */
using System;
using CommLibs.Camera;

namespace SnapshotExample
{
    /// <summary>
    /// What the calling program does before it starts SnapShot.exe: it opens the camera through
    /// CamBitmap at the stored size, saves the temporary snapshot.bmp and stops the camera.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            CamBitmap cam = CamBitmap.GetIns();
            // Short-circuit evaluation means CreateMemory is not called when Init fails.
            if (!cam.Init() || !cam.CreateMemory())
            {
                Console.Error.WriteLine("The camera could not be opened.");
                return 1;
            }
            foreach (CameraSizeObject size in cam.GetSortedSize())
            {
                Console.WriteLine("offered: " + size.Width + " X " + size.Height);
            }

            uint width = cam.GetRegWidth();
            uint height = cam.GetRegHeight();
            if (!cam.StartCamera(184, 128, width, height))
            {
                Console.Error.WriteLine("The camera did not start at " + width + " X " + height + ".");
                cam.StopCamera();
                return 1;
            }
            // The result is kept so the camera can be stopped before the failure is reported.
            bool framed = cam.GetCurrentBuffer(false);
            // The buffer size allows four bytes a pixel plus 100, so 640 X 480 gives 1228900.
            if (framed) cam.SaveTempSnapshot((int)(width * height * 4 + 100));
            // Stopping comes before the framed check, so the camera is released whether or not a
            // frame arrived.
            cam.StopCamera();
            if (!framed)
            {
                Console.Error.WriteLine("The camera gave no picture.");
                return 1;
            }
            // The path printed is built from the user-level TEMP variable, not the process one.
            Console.WriteLine("snapshot.bmp (" + width + " X " + height + ") written as "
                + Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.User) + "\\snapshot.bmp in " + Environment.CurrentDirectory);
            return 0;
        }
    }
}
