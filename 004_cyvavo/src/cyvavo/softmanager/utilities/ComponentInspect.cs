/*
 * Checks for, downloads and silently installs two prerequisites under a root folder: a database
 * server instance, found by Windows service display name, and runtime packages, found by a
 * recursive registry search. Each prerequisite has a check, a Download method that saves the
 * installers under _root\software, and an Install method that launches them from the same paths,
 * so Download must run first. Install only starts the installer processes and does not wait for
 * them to finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Diagnostics;
using System.ServiceProcess;
using Microsoft.Win32;
using cyvavo.utilities;

namespace cyvavo.softmanager.utilities
{
    public class ComponentInspect
    {
        string _root;
        /// <summary>
        /// _root has "\\software\\..." appended directly, so it should have no trailing separator.
        /// </summary>
        public ComponentInspect(string _root)
        {
            this._root = "";
            this._root = _root;
        }


        /// <summary>
        /// Http协议下载文件
        /// </summary>
        void downloadFileV2(string url, string file)
        {
            // Blocks until the download finishes and overwrites an existing file. The software
            // folder is not created here, and a failed download throws.
            using (var client = new WebClient())
            {
                client.DownloadFile(url, file);
            }
        }

        /// <summary>
        /// 在本地运行已经安装的程序
        /// </summary>
        void startLocalProcess(string url, string file)
        {
            // The url parameter is the executable path and file holds its arguments. The process
            // is started without waiting; disposing the Process object only releases the handle.
            var proc = new Process();

            var info = new ProcessStartInfo();

            info.FileName = url;

            info.Arguments = file;

            proc.StartInfo = info;

            proc.Start();

            proc.Dispose();
        }

        /// <summary>
        /// 检查SQL SERVER EXPRESS 2012是否已经安装
        /// </summary>
        public bool SqlServerExpress2012(bool autoRun = true)
        {
            // Matches on the display name that the install below produces for instance SQLEXPRESS.
            // With autoRun false, it only reports whether the service exists, and a start request
            // is not awaited.
            var services = ServiceController.GetServices();
            foreach (var service in services)
            {
                if (service.DisplayName == "SQL Server (SQLEXPRESS)")
                {
                    if (service.Status != ServiceControllerStatus.Running && autoRun)
                    {
                        var controller = new ServiceController(service.ServiceName);
                        controller.Start();
                        controller.Dispose();
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 下载SQL服务器
        /// </summary>
        public void SqlServerExpress2012Download()
        {
            var url = "https://downloads.example:445/file/sql_server_express_2012.exe";

            var file = this._root + "\\software\\sql_server_express_2012.exe";

            downloadFileV2(url, file);
        }

        /// <summary>
        /// 安装SQL服务器
        /// </summary>
        public void SqlServerExpress2012Install()
        {
            // Runs a quiet install of instance SQLEXPRESS, which SqlServerExpress2012 then detects
            // by display name.
            startLocalProcess(this._root + "\\software\\sql_server_express_2012.exe", "/q /ACTION=Install /FEATURES=SQLEngine,Tools /INSTANCEID=MSSQLSERVER /INSTANCENAME=SQLEXPRESS /IACCEPTSQLSERVERLICENSETERMS /SECURITYMODE=SQL /SAPWD=<SA_PASSWORD> /SQLUSER=SA /ConfigurationFile=\"none\"");
        }

        /// <summary>
        /// 检查VC运行组件是否已经安装
        /// </summary>
        public bool VC2017()
        {
            // Searches the whole Installer\Products subtree under HKLM. getKeyValue keeps only
            // values that contain both "microsoft visual c++ 2017" and "minimum runtime", so among
            // the names below only the two Minimum Runtime ones can match. The first match returns
            // true.
            List<string> list = new List<string>();
            RegistryKey root = Registry.LocalMachine;
            getKeyValue(root, @"Software\Classes\Installer\Products", ref list);//搜索注册表
            if (list.Count > 0)
            {

                string[] name = { "Microsoft Visual C++ 2017 x86 Additional Runtime", "Microsoft Visual C++ 2017 x86 Minimum Runtime", "Microsoft Visual C++ 2017 X64 Additional Runtime", "Microsoft Visual C++ 2017 X64 Minimum Runtime", "Microsoft Visual C++ 2017 Redistributable" };
                foreach (string n in name)
                {
                    var temp = list.FirstOrDefault(x => x.IndexOf(n, StringComparison.OrdinalIgnoreCase) > -1);
                    if (!string.IsNullOrEmpty(temp))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Walks depth-first. At each key it reads only values named DisplayName or DisplayVersion
        /// (case-insensitive), then recurses into the subkeys and closes the key afterwards. A
        /// subkey that cannot be opened is skipped.
        /// </summary>
        void getKeyValue(RegistryKey regkey, string subkey, ref List<string> list)
        {
            String[] valueNames, subKeyNames;
            RegistryKey tempKey = regkey.OpenSubKey(subkey);
            if (tempKey != null)
            {
                valueNames = tempKey.GetValueNames();
                foreach (string names in valueNames)
                {
                    if (names.ToLower().Equals("displayname") || names.ToLower().Equals("displayversion"))//该款软件的显示名称和版本号名称,你可以自行添加名字
                    {
                        if (tempKey.GetValue(names) != null && tempKey.GetValue(names).ToString().ToLower().Contains("microsoft visual c++ 2017") && tempKey.GetValue(names).ToString().ToLower().Contains("minimum runtime"))//该款软件的信息
                        {

                            list.Add(tempKey.GetValue(names).ToString());    //记录该款软件       
                        }
                    }
                }
                subKeyNames = tempKey.GetSubKeyNames();
                foreach (string keyName in subKeyNames)
                {
                    getKeyValue(tempKey, keyName, ref list);
                }
                tempKey.Close();
            }
        }


        /// <summary>
        /// 下载VC运行组件
        /// </summary>
        public void VC2017Download()
        {
            var url = "https://mirror.example/vc_redist.x86.exe";

            var url2 = "https://mirror.example/vc_redist.x64.exe";

            // Downloads run one after the other, so the x64 file starts only after the x86 file
            // completes.
            downloadFileV2(url, this._root + "\\software\\vc_redist.x86.exe");

            downloadFileV2(url2, this._root + "\\software\\vc_redist.x64.exe");
        }

        /// <summary>
        /// 安装VC运行组件
        /// </summary>
        public void VC2017Install()
        {
            // Both installers are launched without waiting, so they may run at the same time.
            startLocalProcess(this._root + "\\software\\vc_redist.x86.exe", "/install /passive /norestart");
            startLocalProcess(this._root + "\\software\\vc_redist.x64.exe", "/install /passive /norestart");
        }
    }
}
