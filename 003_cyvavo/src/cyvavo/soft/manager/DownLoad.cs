/*
 * Runs a first-time setup wizard for a desktop installer. The user fills in company details.
 * OnConfirmInstall validates them and requests a license, then switches to the progress panel and
 * calls Excute. Excute runs every setup step in a fixed order on a thread-pool thread: create
 * folders, install the runtime and database engine, restore the database, download and unpack the
 * site, write its config and register it as a service, then upgrade. Background steps report to
 * the UI only through S or SUpgrade, which marshal onto the UI thread with Invoke. The two
 * download flags let progress pollers on other pool threads know when to stop.
 */
using ICSharpCode.SharpZipLib.Zip;
using cyvavo.velvilix.sdk.license;
using cyvavo.orm;
using cyvavo.soft.manager.models;
using cyvavo.softmanager.utilities;
using cyvavo.utilities;
using Newtonsoft.Json.Linq;
using sg.code;
using sg.ui;
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.AccessControl;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace cyvavo.soft.manager
{
    public partial class DownLoad : Form
    {
        public DownLoad()
        {
            InitializeComponent();
            // The log link stays hidden until a failed setup run writes the log and reveals it.
            this.txtViewErrorLog.Hide();
        }

        /// <summary>
        /// Every install path is derived from the executable's folder, so moving the installer
        /// moves the whole deployment.
        /// </summary>
        string root = Application.StartupPath;
        string packsDir = Application.StartupPath + "\\packs";
        /// <summary>
        /// Holds the most recent status text so that a failure log can record which step was
        /// running.
        /// </summary>
        string currMsg = "";
        private void DownLoad_Load(object sender, EventArgs e)
        {
            // The warning box is raised from a pool thread through Invoke, so Load returns without
            // waiting for the user to dismiss it.
            ThreadPool.QueueUserWorkItem((i) =>
            {
                var d = new ThreadMethodNoParms(() =>
                {
                    MessageBox.Show("示例科技提醒：因为部署程序需要下载并安装微软官方数据库，请先关闭360安全卫士之类的杀毒软件，以避免安装失败");
                });
                this.Invoke(d);
            });
        }

        void Excute()
        {
            // All work runs off the UI thread so the form keeps repainting. The call returns at
            // once, before any step has run.
            ThreadPool.QueueUserWorkItem((e) =>
            {
                try
                {
                    // The order matters. Folders must exist before anything is saved into packs,
                    // and the database engine must be installed before CrateDBS connects to it.
                    // The site must be unpacked into www before CreateConfig writes
                    // appsettings.json there and registers www\c3lite.exe as a service.
                    InitDirctory();

                    InstallComponents();

                    CrateDBS();

                    DownSite();

                    CreateSite();

                    CreateConfig();

                    Upgrade();

                    S("", 100);
                    // Setting both flags here stops any progress poller that is still looping, so
                    // none keeps overwriting the status text after completion.
                    sqlDownloadFinish = true;
                    siteDownloadFinish = true;
                    ThreadMethodNoParms x = new ThreadMethodNoParms(() =>
                    {
                        Main m = new Main();
                        m.Show();
                        this.Hide();
                    });
                    this.Invoke(x);
                }
                catch (Exception ex)
                {
                    // Any exception from any step ends the run here. The last status message and
                    // the full exception text, plus its inner exception, replace the contents of
                    // packs\log.txt.
                    var fname = packsDir + "\\log.txt";
                    FileHelper.CreateFile(fname, false);
                    var text = currMsg + " \n" + ex.ToString();
                    if (ex.InnerException != null)
                        text += "\n" + ex.InnerException.ToString();
                    FileHelper.OverrideText(fname, text);
                    S("", 100);
                    ThreadMethodNoParms x = new ThreadMethodNoParms(() =>
                    {
                        this.txtViewErrorLog.Show();
                    });
                    this.Invoke(x);
                }
            });
        }

        /// <summary>
        /// Stores the message for the failure log, then updates the label and progress bar on the
        /// UI thread. Invoke blocks the calling thread until the update is done. A value of -1
        /// leaves the bar unchanged. The label is re-centred after its text changes: for a form 780
        /// wide and a label 190 wide, x becomes (780 - 190) / 2 = 295.
        /// </summary>
        void S(string msg, int per = -1)
        {
            currMsg = msg;
            ThreadMethodNoParms x = new ThreadMethodNoParms(() =>
            {
                txtTip.Text = msg;
                if (per != -1) proBar.Value = per;
                txtTip.Location = new System.Drawing.Point((this.Width - txtTip.Width) / 2, txtTip.Location.Y);
            });
            this.Invoke(x);
        }

        /// <summary>
        /// Serves as the status callback passed to UpgradeManger.Excute. It updates only the text,
        /// never the progress bar, and the finish argument is not read.
        /// </summary>
        void SUpgrade(string msg, bool finish = false)
        {
            currMsg = msg;
            ThreadMethodNoParms x = new ThreadMethodNoParms(() =>
            {
                txtTip.Text = msg;
                txtTip.Location = new System.Drawing.Point((this.Width - txtTip.Width) / 2, txtTip.Location.Y);
            });
            this.Invoke(x);
        }

        void InitDirctory()
        {
            // 初始化信息
            S("", 10);
            // The www folder gets only read-and-execute for Everyone. The files, data and packs
            // folders get full control, since the database files are later restored into data and
            // downloads go into packs.
            var d1 = root + "\\www";
            var d2 = root + "\\files";
            var d3 = root + "\\data";
            FileHelper.CreateFolder(d1);
            FileHelper.CreateFolder(d2);
            FileHelper.CreateFolder(d3);
            FileHelper.CreateFolder(packsDir);

            SetFolderACL(d1, "Everyone", FileSystemRights.ReadAndExecute, AccessControlType.Allow);
            SetFolderACL(d2, "Everyone", FileSystemRights.FullControl, AccessControlType.Allow);
            SetFolderACL(d3, "Everyone", FileSystemRights.FullControl, AccessControlType.Allow);
            SetFolderACL(packsDir, "Everyone", FileSystemRights.FullControl, AccessControlType.Allow);
        }

        void InstallComponents()
        {
            // 检测依赖数据库环境
            var ins = new ComponentInspect(packsDir);
            S("", 5);
            // If the runtime check fails, it is downloaded and installed, then re-checked every 10
            // seconds. After 121 failed checks (a little over 20 minutes) a WarningException
            // aborts setup. The elapsed time shown uses integer division: vccount 7 gives 70 / 60
            // = 1 minute.
            if (!ins.VC2017())
            {
                S("", 10);
                ins.VC2017Download();
                S("", 15);
                ins.VC2017Install();
                Thread.Sleep(1000);
                int vccount = 0;
                while (true)
                {
                    if (ins.VC2017())
                    {
                        S("", 20);
                        break;
                    }
                    else
                    {
                        S("正在安装 Microsoft Visual C++ 2017,已用时:" + vccount * 10 / 60 + "分钟", 20);
                    }
                    vccount++;
                    Thread.Sleep(10 * 1000);
                    if (vccount > 120)
                    {
                        throw new System.ComponentModel.WarningException("Microsoft Visual C++ 2017 安装超时");
                    }
                }
            }

            S("", 25);

            // The database engine follows the same pattern as the runtime, but allows up to 361
            // checks of 10 seconds each, roughly one hour. The true and false arguments to the
            // check are passed as they stand.
            if (!ins.SqlServerExpress2012(true))
            {
                S("", 30);
                ins.SqlServerExpress2012Download();
                SqlServerExpress2012DownloadProgress();
                sqlDownloadFinish = true;
                this.S("", 45);
                ins.SqlServerExpress2012Install();

                var sqlcount = 0;

                while (true)
                {
                    if (ins.SqlServerExpress2012(false))
                    {
                        S("", 50);
                        break;
                    }
                    else
                    {
                        S("正在安装 Microsoft SQL Server Express 2012,已用时:" + sqlcount * 10 / 60 + "分钟", 55);
                    }
                    sqlcount++;
                    Thread.Sleep(10 * 1000);
                    if (sqlcount > 360)
                    {
                        throw new System.ComponentModel.WarningException("Microsoft SQL Server Express 2012 安装超时");
                    }
                }
            }
        }

        /// <summary>
        /// Shared between the installer thread and the poller. The poller loops until this is true.
        /// </summary>
        private bool sqlDownloadFinish = false;
        void SqlServerExpress2012DownloadProgress()
        {
            // The flag is reset before queueing, or a poller started after an earlier run would
            // exit at once. Every 3 seconds it reports the file size in MB rounded to one decimal:
            // 157,286,400 bytes gives 150.0 MB.
            sqlDownloadFinish = false;
            ThreadPool.QueueUserWorkItem((e) =>
            {
                while (!sqlDownloadFinish)
                {
                    Thread.Sleep(3000);
                    if (File.Exists(this.packsDir + "\\SQLEXPR_x64_CHS.exe"))
                    {
                        var file = new FileInfo(this.packsDir + "\\SQLEXPR_x64_CHS.exe");
                        S("正在下载 Microsoft SQL Server Express 2012，已下载：" + Math.Round((decimal)file.Length / 1024 / 1024, 1) + " MB", -1);

                    }
                }
            });
        }

        // 给文件夹加权限
        private bool SetFolderACL(string folderPath, string userName, FileSystemRights rights, AccessControlType allowOrDeny)
        {
            // With ContainerInherit and ObjectInherit, the rule applies to the folder and flows
            // down to every subfolder and file created in it later.
            InheritanceFlags inheritanceFlags = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
            return SetFolderACL(folderPath, userName, rights, allowOrDeny, inheritanceFlags, PropagationFlags.None, AccessControlModification.Add);
        }

        private bool SetFolderACL(string folderPath, string userName, FileSystemRights rights, AccessControlType allowOrDeny,
                                 InheritanceFlags inherits, PropagationFlags propagateToChildren, AccessControlModification addResetOrRemove)
        {
            bool hasCreateNew;
            DirectoryInfo dInfo = new DirectoryInfo(folderPath);
            // Reads the folder's current security descriptor, merges the rule into it according to
            // addResetOrRemove, and writes the whole descriptor back. It returns the modified flag
            // from ModifyAccessRule, which every caller here ignores.
            DirectorySecurity dSecurity = dInfo.GetAccessControl(AccessControlSections.All);
            FileSystemAccessRule accessRule = new FileSystemAccessRule(userName, rights, inherits, propagateToChildren, allowOrDeny);
            dSecurity.ModifyAccessRule(addResetOrRemove, accessRule, out hasCreateNew);
            dInfo.SetAccessControl(dSecurity);
            return hasCreateNew;
        }

        void DownSite()
        {
            Thread.Sleep(1000);
            S("", 60);
            var save = packsDir + "\\app.zip";
            // Any earlier archive is deleted first, so the poller's size readings and the later
            // extraction only ever see the new download.
            Helper.DeleteFile(save);
            var host = new JaltetoUpgrade().ServerHost;
            var url = host + "jalteto/file_full/201?key=YOUR_DOWNLOAD_KEY";
            using (var webClient = new WebClient())
            {
                // The poller starts before the blocking download so it can report growth of
                // app.zip. The finally block stops it even when DownloadFile throws.
                SiteDownloadProgress();
                try
                {
                    webClient.DownloadFile(url, save);
                }
                finally
                {
                    siteDownloadFinish = true;
                }
            }
            // A missing archive only resets the bar to 0. The next step, CreateSite, then throws
            // when it tries to open the zip, and that failure is logged by Excute.
            if (!File.Exists(save))
            {
                S("", 0);
            }
        }

        private bool siteDownloadFinish = false;
        void SiteDownloadProgress()
        {
            siteDownloadFinish = false;
            ThreadPool.QueueUserWorkItem((e) =>
            {
                while (!siteDownloadFinish)
                {
                    Thread.Sleep(3000);
                    if (File.Exists(this.packsDir + "\\app.zip"))
                    {
                        var file = new FileInfo(this.packsDir + "\\app.zip");
                        S("正在下载主体程序，已下载：" + Math.Round((decimal)file.Length / 1024 / 1024, 1) + " MB", -1);

                    }
                }
            });
        }

        void CreateSite()
        {
            var zip = packsDir + "\\app.zip";
            var destFolder = root + "\\www\\";

            using (ZipInputStream s = new ZipInputStream(File.OpenRead(zip)))
            {
                S("", 65);
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // Each entry's resolved path must stay under www, so an entry such as ../x.dll
                    // aborts extraction before anything is written outside the target.
                    if (!IsInsideFolder(destFolder, destFolder + theEntry.Name))
                    {
                        throw new InvalidDataException("压缩包条目路径无效：" + theEntry.Name);
                    }
                    // Creates the entry's parent folder when its name contains a separator after
                    // the first character. For example, bin/app.dll creates www\bin before the
                    // file is written.
                    if (theEntry.Name.LastIndexOfAny(new[] { '\\', '/' }) > 0)
                    {
                        var fname_zreo = theEntry.Name.Substring(0, theEntry.Name.LastIndexOfAny(new[] { '\\', '/' }));
                        if (!Directory.Exists(destFolder + fname_zreo))
                        {   //如果无文件夹，则新建
                            Directory.CreateDirectory(destFolder + fname_zreo);
                        }
                    }
                    if (theEntry.IsDirectory) //是目录
                    {
                        if (!Directory.Exists(destFolder + theEntry.Name))
                        {   //如果无文件夹，则新建
                            Directory.CreateDirectory(destFolder + theEntry.Name);
                        }
                    }
                    else //是文件
                    {
                        var fileName = destFolder + theEntry.Name;
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            Helper.DeleteFile(fileName);
                            using (FileStream streamWriter = File.Create(fileName))
                            {
                                // ZipInputStream.Read returns data for the current entry only and
                                // returns 0 at its end, so this loop copies exactly one file in
                                // chunks of up to 2,048,000 bytes.
                                int size = 2048000;
                                byte[] data = new byte[size];
                                while (true)
                                {
                                    size = s.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        streamWriter.Write(data, 0, size);

                                    }
                                    else
                                        break;
                                }
                                S("文件:" + theEntry.Name + " 复制成功", -1);
                            }
                        }
                    }
                }
            }
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            var basePath = Path.GetFullPath(folder);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Downloads the database archive and unpacks its files into packs, applying the same path
        /// containment check as CreateSite. CrateDBS relies on this producing packs\c3lite.bak.
        /// Directory entries are not created themselves; folders appear only as the parents of
        /// files.
        /// </summary>
        void DownLoadDBS()
        {
            S("", 80);
            var save = packsDir + "\\c3lite.zip";
            Helper.DeleteFile(save);
            var host = new JaltetoUpgrade().ServerHost;
            var url = host + "jalteto/file_databse/201?key=YOUR_DOWNLOAD_KEY";
            using (var webClient = new WebClient())
            {
                webClient.DownloadFile(url, save);
            }

            using (ZipInputStream s = new ZipInputStream(File.OpenRead(save)))
            {
                S("", 65);
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    if (!IsInsideFolder(packsDir, packsDir + "\\" + theEntry.Name))
                    {
                        throw new InvalidDataException("压缩包条目路径无效：" + theEntry.Name);
                    }
                    if (theEntry.Name.LastIndexOfAny(new[] { '\\', '/' }) > 0)
                    {
                        var fname_zreo = theEntry.Name.Substring(0, theEntry.Name.LastIndexOfAny(new[] { '\\', '/' }));
                        if (!Directory.Exists(packsDir + "\\" + fname_zreo))
                        {   //如果无文件夹，则新建
                            Directory.CreateDirectory(packsDir + "\\" + fname_zreo);
                        }
                    }

                    if (!theEntry.IsDirectory) //是文件
                    {
                        var fileName = packsDir + "\\" + theEntry.Name;
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            Helper.DeleteFile(fileName);
                            using (FileStream streamWriter = File.Create(fileName))
                            {
                                int size = 2048000;
                                byte[] data = new byte[size];
                                while (true)
                                {
                                    size = s.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        streamWriter.Write(data, 0, size);

                                    }
                                    else
                                        break;
                                }
                                S("文件:" + theEntry.Name + " 复制成功", -1);
                            }
                        }
                    }
                }
            }

            if (!File.Exists(save))
            {
                S("", 0);
            }
        }

        void CrateDBS()
        {
            S("", 85);
            Thread.Sleep(1000);

            // Connects to master on the local SQLEXPRESS instance with Windows authentication. The
            // whole restore is skipped when a database named c3lite already exists, so running
            // setup again leaves existing data in place.
            var cntstr_master = "Data Source=.\\SQLEXPRESS;Integrated Security=true;Initial Catalog=master;";
            var sqldbs = new SqlDBService(cntstr_master);
            var sql = "select * from sysdatabases where name='c3lite'";
            var dt = sqldbs.ExcuteSql(sql).Tables[0];
            if (dt.Rows.Count < 1)
            {
                DownLoadDBS();

                // Single quotes are doubled because both paths are embedded inside SQL string
                // literals.
                var sqlRoot = root.Replace("'", "''");
                var sqlPacksDir = packsDir.Replace("'", "''");
                sql = $"CREATE DATABASE c3lite ON\r\n(\r\n    name= 'c3lite',\r\n    filename= '{sqlRoot}\\data\\temp.MDF'\r\n)";
                sqldbs.ExecuteNonQuery(sql);
                S("", -1);
                // Kills every session connected to the new database, using a cursor over
                // sysprocesses, so the restore that follows can take exclusive access.
                sql = $@"use master
            declare @dbname varchar(20) = 'c3lite'
            declare @sql nvarchar(500)
            declare @spid int--SPID 
            set @sql = 'declare getspid cursor for
            select spid from sysprocesses where dbid = db_id('''+@dbname+''')'
            exec(@sql)
            open getspid
            fetch next from getspid into @spid
            while @@fetch_status <> -1
            begin
            exec('kill ' + @spid)
              fetch next from getspid into @spid
              end
            close getspid
            deallocate getspid";
                sqldbs.ExecuteNonQuery(sql);

                // WITH REPLACE overwrites the empty database just created. The MOVE clauses place
                // the logical data and log files from the backup into the data folder.
                sql = $@"restore database c3lite 
from DISK = '{sqlPacksDir}\\c3lite.bak' WITH REPLACE,
move 'c3lite' to '{sqlRoot}\\data\c3lite.MDF',
move 'c3lite_Log' to '{sqlRoot}\\data\\c3lite_log.LDF'";
                sqldbs = new SqlDBService(cntstr_master);
                sqldbs.ExecuteNonQuery(sql);
            }
        }

        int GetPort()
        {
            var hardwareInfo = new HardwareInfo();
            // Returns the first port from 80 to 999 that HardwareInfo reports as free. Only when
            // all are busy does it return 8090, which is not itself checked.
            for (int i = 80; i < 1000; i++)
            {
                bool inusing = hardwareInfo.PortInUse(i);
                if (!inusing)
                    return i;
            }
            return 8090;
        }

        void CreateConfig()
        {
            S("", 90);
            // 修改配置信息
            var config = root + "\\www\\appsettings.json";
            var port = GetPort();
            // The JSON is built with single quotes, then converted to double quotes in one pass.
            // Backslashes are doubled for JSON escaping, so a root of C:\App becomes
            // "C:\\App\\files". The chosen port is written to this file and also to the firewall
            // rule, so the two match.
            var json = "{ \r\n  'filesPath': '" + root.Replace("\\", "\\\\") + "\\\\files',  \r\n  'conntectString': 'Data Source=.\\\\SQLEXPRESS;Integrated Security=true;Initial Catalog=c3lite;',\r\n  'port':" + port + "\r\n}";
            json = json.Replace("'", "\"");
            FileHelper.CreateFile(config, false);
            FileHelper.OverrideText(config, json);

            S("", 91);
            // 安装成系统服务
            var p = new Process();//创建进程
            p.StartInfo.FileName = "sc.exe";//执行程序文件名
            // sc.exe requires a space after binPath= and displayname=. The process is waited on so
            // the service exists before its description is set.
            p.StartInfo.Arguments = " create c3lite binPath= \"" + root.ToString() + "\\www\\c3lite.exe\" displayname= \"Jalteto C3Lite Host\" ";
            p.Start();
            p.WaitForExit();
            p.Dispose();

            var p2 = new Process();//创建进程
            p2.StartInfo.FileName = "cmd.exe";//执行程序文件名
            // The description command is started but not waited on.
            p2.StartInfo.Arguments = " /c sc description c3lite \"示例化学进销存(C3Lite)主机服务，禁用此服务将导致站点无法访问。\"";
            p2.Start();
            p2.Dispose();

            // Starting MSDTC and opening the firewall port are best effort. Any exception here is
            // swallowed, so setup continues without them.
            try
            {
                S("", 93);
                var svc = Helper.GetService("MSDTC");
                if (svc.Status != ServiceControllerStatus.Running)
                {
                    svc.Start();
                }
                S("", 96);
                var fwManger = new INetFwManger();
                fwManger.NetFwAddPorts("c3lite", port, "TCP");
            }
            catch
            {

            }
        }

        void Upgrade()
        {
            // 检查升级
            S("", 93);
            // Runs the upgrade only when UpgradeManger reports a newer version, sending its
            // messages through SUpgrade. After that the packs folder is passed to
            // FileHelper.DeleParentFolder.
            var upgrade = new UpgradeManger(this.root);
            if (upgrade.HasNewVersion())
            {
                upgrade.Excute(this.SUpgrade);
            }

            S("", 95);
            FileHelper.DeleParentFolder(this.packsDir);
        }

        private void OnConfirmInstall(object sender, EventArgs e)
        {
            // 申请安装
            var input = new LicenseRegistInput();
            input.CompanyName = CompanyName.Text;
            input.ContactWay = ContactWay.Text;
            input.CompanyType = CompanyType.Text;
            // The company name is required and must be at least 3 characters. The phone must match
            // one of two patterns: a landline such as 021-12345678, with an optional extension, or
            // an 11-digit mobile number starting with 1 followed by 2 to 9, such as 13812345678.
            if (string.IsNullOrEmpty(input.CompanyName))
            {
                MessageBox.Show("请输入企业名称");
                return;
            }
            if (input.CompanyName.Length < 3)
            {
                MessageBox.Show("请输入正确的企业名称（长度不能小于三个字符）");
                return;
            }
            if (string.IsNullOrEmpty(input.ContactWay))
            {
                MessageBox.Show("请输入正确的联系电话");
                return;
            }
            if (!Regex.IsMatch(input.ContactWay, @"^(\d{3,4}-)?\d{6,8}([- ]\d{2,4})?$") && !Regex.IsMatch(input.ContactWay, @"^1[23456789]\d{9}$"))
            {
                MessageBox.Show("请输入正确的联系电话（手机或固定电话）");
                return;
            }

            // The button is disabled while the license request runs on the UI thread. The request
            // carries the device's registration number and the product id 201, the same id used in
            // the download URLs.
            this.btnConfirm.Enabled = false;
            input.DeviceId = new HardwareInfo().GetRegistNum();
            try
            {
                var result = Helper.CreateLincese(input, 201);
                // Either a state of 1 or a positive day count is accepted. Excute only queues the
                // work, so the button is re-enabled right after the panels switch.
                if (result.State == 1 || result.Days > 0)
                {
                    this.StartPanel.Hide();
                    this.InstallPanel.Show();
                    Excute();
                }
                else
                    MessageBox.Show("抱歉，您的安装申请已被拒绝，请联系技术支持。");
            }
            catch (Exception ex)
            {
                MessageBox.Show("抱歉，安装申请发生错误，请联系技术支持。原因：" + ex.Message);
            }
            this.btnConfirm.Enabled = true;
        }

        void OnLinkToJalteto(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("https://www.jalteto.example");
        }

        void OnShowServiceQQ(object sender, EventArgs e)
        {
            Process.Start("http://wpa.qq.com/msgrd?v=3&uin=10000000&site=qq&menu=yes");
        }

        void OnShowError(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the failure log with the file's default associated program. The link is shown
            // only after Excute has written that log.
            Process.Start(this.packsDir + "\\log.txt");
        }
    }
}
