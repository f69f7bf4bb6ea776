using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace wDeviceWin.Tools
{
    /// <summary>
    /// Wrapper for ADB.exe tool from Android SDK
    /// </summary>
    public static class ADBWrapper
    {
        /// <summary>
        /// Path to adb.exe; it must be set before any command runs.
        /// </summary>
        public static string ADB_PATH {get;set;}

        public class ADBDevice
        {
            public string Serial { get; set; }
            public string Description { get; set; }
        }


        /// <summary>
        /// Returns a list of connected Android Devices
        /// </summary>
        /// <returns></returns>
        public static List<ADBDevice> ListDevices()
        {

            List<ADBDevice> ret = new List<ADBDevice>();
            string retStr = RunAdbCommand("devices");
            if (retStr != null)
            {
                // List of devices attached
                // 505A098G!         device
                // 505A098G         device
                // 505A098G:5555         device
                string[] lines = retStr.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                // Starts at 1 to skip the "List of devices attached" header line.
                for (int i = 1; i < lines.Length; i++)
                {
                    string[] parts = lines[i].Split(new char[] { '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    // Lines without a serial and a state split by a tab (such as server notices) are skipped.
                    if (parts.Length < 2) continue;
                    ADBDevice dev = new ADBDevice() { Serial = parts[0], Description = parts[1] };
                    ret.Add(dev);
                }
            }
            return ret;
        }

        /// <summary>
        /// Clear the APP Data like ome string settings and apk updates
        /// </summary>
        /// <param name="packageName"></param>
        /// <returns></returns>
        public static bool ClearPackage(string packageName)
        {
            // Package names go straight into the shell command, so only letters, digits, dots and
            // underscores are accepted.
            if (!IsValidPackageName(packageName)) return false;
            string result = RunAdbCommand(string.Format("shell pm clear {0}", packageName));
            // pm prints "Success" on its own line; any other output, or null, returns false.
            return (Object.Equals(result?.Trim(), "Success"));
        }

        /// <summary>
        /// Remove an installed package (app and app data)
        /// </summary>
        /// <param name="packageName"></param>
        /// <returns></returns>
        public static bool UninstallPackage(string packageName)
        {
            if (!IsValidPackageName(packageName)) return false;
            string result = RunAdbCommand(string.Format("shell pm uninstall {0}", packageName));
            return (Object.Equals(result?.Trim(), "Success"));
        }


        /// <summary>
        /// Install package on devices
        /// </summary>
        /// <param name="apkPath"></param>
        public static bool InstallPackage(string apkPath) 
        {
            // The path is quoted so spaces survive, but an embedded quote would still split the
            // argument.
            string result = RunAdbCommand(string.Format("install \"{0}\"", apkPath));
            return (result?.Trim().Contains("Success")) ?? false;
        }

        /// <summary>
        /// Returns the Android ID
        /// </summary>
        /// <returns></returns>
        public static string GetAndroidId()
        {
            string result = RunAdbCommand("shell settings get secure android_id");
            // Throws if the run gives null output.
            if (result.Contains("not found")) return null;
            return result.Trim();
        }

        /// <summary>
        /// Sets secure android setting for installing non market apps o
        /// </summary>
        /// <returns></returns>
        public static bool SetMarketAppsOnly(bool enable)
        {
            string result = RunAdbCommand(string.Format("shell settings put secure install_non_market_apps {0}",enable?1:0));
            // settings put prints nothing on success, so empty output means true.
            return (result.Trim().Equals(String.Empty));
        }

        /// <summary>
        /// Sets settings via command line (we need AndroidId, some device doesenst allow settings AndroidId via regular change to built in settings)
        /// </summary>
        /// <param name="enable"></param>
        /// <returns></returns>
        public static bool SetMarketAppsOnly2(bool enable)
        {
            string result = RunAdbCommand(string.Format("shell exec app_process /system/bin com.android.commands.settings.SettingsCmd put secure install_non_market_apps {0}", enable ? 1 : 0));
            return (result.Trim().Equals(String.Empty));
        }

        /// <summary>
        /// Starts an Acitity via COMMAND-Line
        /// </summary>
        /// <param name="activityFullName"></param>
        /// <param name="extras">Additional parameters to be passed to the app (maybe accessed via getIntent().getExtras())</param>
        public static void StartActivity(string activityFullName, params Tuple<string, string>[] extras)
        {
            string cmdStr = string.Format("shell am start -n {0}", activityFullName);
            if (extras != null && extras.Length != 0)
            {
                foreach (Tuple<string, string> t in extras)
                    cmdStr = string.Format("{0} -e {1} {2}", cmdStr, t.Item1, t.Item2);
            }
            string result = RunAdbCommand(cmdStr);
        }

        /// <summary>
        /// Return the logcat with specified parameters
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string GetLogcat(string param)
        {
            string result = RunAdbCommand(string.Format("logcat -d {0}", param));
            return result;
        }

        /// <summary>
        /// Shared by all calls, so concurrent RunAdbCommand calls overwrite each other's output.
        /// </summary>
        static string _ProcOutString = string.Empty;

        private static bool IsValidPackageName(string packageName)
        {
            if (string.IsNullOrEmpty(packageName)) return false;
            return packageName.All(c => char.IsLetterOrDigit(c) || c == '.' || c == '_');
        }

        /// <summary>
        /// Run ADB.exe with process call and return its output
        /// </summary>
        /// <param name="arg">Any ADB arguments (i.e. 'devices' to list connected source devices)</param>
        private static string RunAdbCommand(string arg)
        {
            _ProcOutString = string.Empty;
            ProcessStartInfo startInfo = new ProcessStartInfo()
            {
                FileName = ADB_PATH,
                Arguments = arg,
                CreateNoWindow = true,
                UseShellExecute = false,
                // UseShellExecute MUST be false, and RedirectStandardOutput MUST be true,
                // in order to catch the output.
                RedirectStandardOutput = true
            };

            string retStr = null;

            // The output handler is attached after the process has started; reading only begins
            // with BeginOutputReadLine.
            using (Process p = System.Diagnostics.Process.Start(startInfo))
            {
                p.OutputDataReceived += P_OutputDataReceived;
                p.BeginOutputReadLine();
                // WaitForExit with no timeout also waits for the redirected output to finish, so
                // the full text is collected before it is read.
                p.WaitForExit();
                retStr = _ProcOutString;
            }
            return _ProcOutString;
        }

        private static void P_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (e.Data != null)
            {
                // Each line has its trailing whitespace trimmed and a newline appended, so callers
                // should Trim before comparing.
                _ProcOutString += e.Data.TrimEnd();
                _ProcOutString += System.Environment.NewLine;
                System.Diagnostics.Debug.WriteLine(e.Data.TrimEnd());
            }
        }
    }
}
