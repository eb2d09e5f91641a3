using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Text;
using CommImportLibrary;
using CommImportLibrary.DotNetCrash;

namespace CommImportLibrary
{
    /// <summary>
    /// Runs the audio command tool and control panel using paths read from HKLM. Public methods
    /// return 255 when a path is missing or the launch fails or throws.
    /// </summary>
    public class AudioController
    {
        //----------------------------------------------------------
        // 會員名稱：GetAudioRegistry 
        // 目的    ：取得登錄檔機碼值
        // 輸入    ：key：機碼內容
		//			  directory：機碼路徑
        // 輸出    ：true：取得登錄檔成功，其directory為登錄檔值<br>
		//			 false：取得登錄檔失敗
        //-----------------------------------------------------------
        private bool GetAudioRegistry(string key, ref string directory)
        {
            // HKLM
            UIntPtr HKEY_LOCAL_MACHINE = (UIntPtr)0x80000002;
            // directory is assigned even when the read fails, so callers must test the returned
            // flag before using the value.
            StringBuilder buffer = new StringBuilder(1024);
            int bufferSize = buffer.Capacity;
            //從Registry中獲取值
            bool ret = CommDllClass.GetRegistrySZ(HKEY_LOCAL_MACHINE, "SOFTWARE\\EVRITRA\\AUDIO\\Integrated", key, buffer, ref bufferSize);
            directory = buffer.ToString();
            return ret;
        }

        //----------------------------------------------------------
        // 會員名稱：CheckCplkeyFile 
        // 目的    ：檢查是否安裝CplKeyFile檔
        // 輸入    ：
        // 輸出    ：true：是<br>
		//			 false：否
        //-----------------------------------------------------------

        public bool CheckCplkeyFile()
        {
            //讀取Registry中CplKeyFile路徑
            string cplKeyFile = string.Empty;
            bool blnRet = GetAudioRegistry("CplKeyFile", ref cplKeyFile);
            // Counts as installed only if the read succeeds, the value is non-empty and the file
            // exists on disk.
            if (false == blnRet || cplKeyFile == string.Empty || false == File.Exists(cplKeyFile)) return false;
            return true;

        }

        //----------------------------------------------------------
        // 會員名稱：CheckCplDirectory 
        // 目的    ：檢查是否有CplDirectory
        // 輸入    ：
        // 輸出    ：true：有cplDirectory<br>
		//			 false：無cplDirectory
        //-----------------------------------------------------------

        private bool CheckCplDirectory(ref string cplDirectory)
        {
            //檢查CplDirectory是否存在
            bool blnRet = GetAudioRegistry("CplDirectory", ref cplDirectory);
            if (false == blnRet || cplDirectory == string.Empty || false == Directory.Exists(cplDirectory)) return false;
            return true;
        }
        //----------------------------------------------------------
        // 會員名稱：CheckCmdUtil 
        // 目的    ：檢查是否安装FmCommand.exe
        // 输入    ：
        // 输出    ：true：是<br>
		//			 false：否

        //-----------------------------------------------------------
        private bool CheckCmdUtil(ref string cmdutil)
        {
            //検查cmdutil是否安装
            bool blnRet = GetAudioRegistry("CmdUtil", ref cmdutil);
            if (false == blnRet || cmdutil == string.Empty || false == File.Exists(cmdutil)) return false;
            return true;
        }

        //----------------------------------------------------------
        // 會員名稱：CheckCplExeFile 
        // 目的    ：取得CplExeFile路徑
        // 輸入    ：
        // 輸出    ：true：取得路徑成功，其路徑為CplExeFile路徑<br>
		//			 false：取得路徑失敗
        //-----------------------------------------------------------
        private bool CheckCplExeFile(ref string exefile)
        {
            //獲取CplExefile路徑
            bool blnRet = GetAudioRegistry("CplExeFile", ref exefile);
            // Unlike the other checks, this path is only tested for being non-empty, not for
            // existing on disk.
            if (false == blnRet || exefile == string.Empty) return false;
            return true;
        }

        //----------------------------------------------------------
        // 會員名稱：CheckCplParam 
        // 目的    ：獲取CplParam路徑
        // 輸入    ：param：CplParam路徑
        // 輸出    ：true：獲取路徑成功<br>
		//			 false：獲取路徑失敗
        //-----------------------------------------------------------
        private bool CheckCplParam(ref string cplParam)
        {
            //獲取CplParam路徑
            bool blnRet = GetAudioRegistry("CplParam", ref cplParam);
            // An empty CplParam is accepted; only a failed registry read is rejected.
            if (false == blnRet) return false;
            return true;
        }


        //----------------------------------------------------------
        // 會員名稱：GetProcessReturnCode 
        // 目的    ：獲取進程執行值
        // 輸入    ：
        //			cmdutil：CmdUtil路徑
        //			arg：該cmdutil進程所支持的參數
        // 輸出    ：255:出錯<br>
		//			 其他值:將GetProcessReturnCode返回值(返回cmdutil進程執行值)
        //-----------------------------------------------------------

        private int GetProcessReturnCode(string cmdutil, string arg)
        {
            try
            {
                // バッチファイルが存在するディレクトリを取得
                // The working directory is everything before the last backslash, so
                // "C:\Tools\FmCommand.exe" gives "C:\Tools". A path with no backslash makes
                // LastIndexOf return -1, Remove throws, and the catch returns 255.
                string path = cmdutil.Remove(cmdutil.LastIndexOf("\\"));

                // CMDユーティリティを隠し起動し、結果確認を行う
                long retcode = 0;
                // Waits for the tool to exit. A tool that does not start gives 255; otherwise the
                // exit code is returned, narrowed from long to int.
                if (!CommDllClass.HideExecute(cmdutil, path, arg, ref retcode, true)) return 255;
                return (int)retcode;
            }
            catch (Exception)
            {
                // An exit code of 255 from the tool reads the same as this error value.
                return 255;
            }
        }

        //----------------------------------------------------------
        // 會員名稱：SetParameters 
        // 目的    ：執行CmdUtil程式
        // 輸入    ：
        //			cmdutil：CmdUtil路徑<br>
		//			bf：啟用與停用fm功能參數<br>
		//			arg：該cmdutil進程所支持的參數
        // 輸出    ：
		//			255:出現錯誤
        //-----------------------------------------------------------
        private int SetParameters(string cmdutil, uint bf, string arg)
        {
            // A bf other than 0 or 1 leaves args empty, so the tool runs with no arguments and arg
            // is dropped.
            string args = "";
            try
            {
                // バッチファイルが存在するディレクトリを取得
                if (1 == bf) args = arg + " 1";
                else if (0 == bf) args = arg + " 0";
                long retcode = 0;
                string path = cmdutil.Remove(cmdutil.LastIndexOf("\\"));
                // Returns 1 whatever the tool's exit code; a tool that does not start, or an
                // exception, gives 255.
                if (!CommDllClass.HideExecute(cmdutil, path, args, ref retcode, true)) return 255;
                return 1;
            }
            catch (Exception)
            {
                return 255;
            }
        }
        //----------------------------------------------------------
        // 會員名稱：SetParameters 
        // 目的    ：執行CmdUtil程式
        // 輸入    ：
		//			cmdutil：CmdUtil路徑
		//			status:啟動與停止fm功能狀態
        // 輸出    ：
        //          255:出現錯誤
        //-----------------------------------------------------------
        private int SetParameters(string cmdutil, bool? status, string arg)
        {
            // A null status leaves args empty, so the tool runs with no arguments and arg is
            // dropped.
            string args = "";
            try
            {
                // バッチファイルが存在するディレクトリを取得
                if (true == status) args = arg + " 1";
                else if (false == status) args = arg + " 0";
                long retcode = 0;
                string path = cmdutil.Remove(cmdutil.LastIndexOf("\\"));
                if (!CommDllClass.HideExecute(cmdutil, path, args, ref retcode, true)) return 255;
                return 1;
            }
            catch (Exception)
            {
                return 255;
            }
        }

        //----------------------------------------------------------
        // 會員名稱：SetParameters 
        // 目的    ：執行fm控制台程式
        // 輸入    ：
		//			 directory：fm控制台路徑
		//			 exefile：fm控制台exe檔
		//			 argument：fm控制台支持的參數
        // 輸出    ：1：成功<br>
		//			255：失敗
        //-----------------------------------------------------------
        private int SetParameters(string directory,string exefile, string argument)
        {
            try
            {
                // Does not wait for the control panel. A panel that does not start, or an
                // exception, gives 255.
                if (!CommDllClass.Execute(exefile, directory, argument)) return 255;
                return 1;
            }
            catch
            {
                return 255;
            }
        }


        #region public member

        //----------------------------------------------------------
        // 會員名稱：GetFortemediaSupport 
        // 目的    ：獲取FM控制台所支援功能
        // 輸入    ：
        //			 
        // 輸出    ：255:出現錯誤<br>
        //			<param name="fm">FM功能：<br>
		//			 1：出廠時所有的FM功能都是打開的<br>
        //           2：CD執行Fm設置完成-恢復CD初始值<br>
		//			</param><br>
        //-----------------------------------------------------------
        public int GetFortemediaSupport()
        {
            string cmdutil = String.Empty;
            bool blnRet = CheckCmdUtil(ref cmdutil);
            if (false == blnRet) return 255;
            // The leading space in " fm" is passed through to the tool unchanged.
            return GetProcessReturnCode(cmdutil, " fm");
        }

        //----------------------------------------------------------
        // 會員名稱：GetExitcode 
        // 目的    ：獲取FM功能
        // 輸入    ：arg ： FM功能類型
        // 輸出    ：255:出現錯誤<br>
        //			<param name="fm">FM功能：<br>
        //			 1：出廠時所有的FM功能都是打開的<br>
        //           2：CD執行Fm設置完成-恢復CD初始值<br>
        //			</param><br>
        //-----------------------------------------------------------
        public int GetExitcode(string arg)
        {
            string cmdutil = String.Empty;
            bool blnRet = CheckCmdUtil(ref cmdutil);
            if (false == blnRet) return 255;
            return GetProcessReturnCode(cmdutil, arg);
        }
        //----------------------------------------------------------
        // 會員名稱：SetFortemediaFunction 
        // 目的    ：啟動與停用fm功能
        // 輸入    ：status:啟動與停用fm功能：true(1):啟動功能 false(0):停用功能<br>
        //			 arg: FM功能類型
        // 輸出    ：
		//			 255:出現錯誤
        //-----------------------------------------------------------
        public int SetFortemediaFunction(bool? status, string arg)
        {
            string cmdutil = String.Empty;
            bool blnRet = CheckCmdUtil(ref cmdutil);
            if (false == blnRet) return 255;
            return SetParameters(cmdutil, status, arg);
        }
     
        //----------------------------------------------------------
        // 會員名稱：StartAdvancedAudio 
        // 目的    ：啟動與停用fm功能
        // 輸入    ：
        // 輸出    ：
		//			 255:出現錯誤
        //-----------------------------------------------------------
        public int StartAdvancedAudio()
        {
            // All three values must be read before launching. The checks short-circuit, so once
            // one fails the later keys are not read.
            string cplDirectory = string.Empty;
            string cplExeFile = string.Empty;
            string cplParam = string.Empty;
            // CplDirectory～檢查
            if (false == CheckCplDirectory(ref cplDirectory) || false == CheckCplExeFile(ref cplExeFile) || false == CheckCplParam(ref cplParam))
            {
                return 255;
            }
            return SetParameters(cplDirectory,cplExeFile,cplParam);
        }

        #endregion
    }
}
