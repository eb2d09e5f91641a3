/*
 * Plays one audio file through MCI command strings sent to winmm, always under the alias s. Play
 * closes whatever is open under that alias before opening the file, so every instance in the
 * process shares one device slot and a new Play ends the previous sound. The return codes of
 * mciSendString are ignored.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace CommLibs.Audio
{
    public sealed class SoundPlayer
    {
        public SoundPlayer(string file)
        {
            this.file = file;
        }

        public void Play()
        {
            mciSendString("close s", null, 0, 0);
            mciSendString("open \"" + file + "\" alias s", null, 0, 0);
            mciSendString("play s", null, 0, 0);
        }

        public void Stop()
        {
            mciSendString("close s", null, 0, 0);
        }

        public bool CurrentStatus
        {
            get
            {  
                StringBuilder lpMode = new StringBuilder(32);
                mciSendString("status s mode", lpMode, lpMode.Capacity, 0);
                // With nothing open under s, the status call fails and the buffer stays empty, so
                // this gives false.
                return (lpMode.ToString() == "playing"); 
            }
        }

        public bool StoppedStatus
        {
            get
            {
                StringBuilder lpMode = new StringBuilder(32);
                mciSendString("status s mode", lpMode, lpMode.Capacity, 0);
                return (lpMode.ToString() == "stopped");
            }
        }

        [DllImport("winmm.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "mciSendString")]
        private extern static int mciSendString(string command, StringBuilder returnString, int returnLength, int callback);

        private string file;
    }
}
