/*
 * Lets WPF process pending dispatcher work by running a nested frame until a Background-priority
 * callback ends it. Call it on the UI thread; queued work above Background priority runs first.
 */
namespace CommLibs.Common
{
    using System.Windows.Threading;

    public static class HandleEvents
    {
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(HandleEvents.ExitFrames), frame);
            Dispatcher.PushFrame(frame);
        }

        private static object ExitFrames(object f)
        {
            ((DispatcherFrame) f).Continue = false;
            return null;
        }
    }
}
