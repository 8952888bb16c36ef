/*
 * Upgrades a local c3lite installation in place. The constructor reads the product version from
 * www\brimevo.ini and the database version from the 'version' extended property of the c3lite
 * database. Excute then runs Step0 to Step4 in order on a thread-pool thread. Step0 fetches the
 * upgrade config and, if the files are behind, downloads the app package. Step1 stops c3lite.
 * Step2 backs up the database and applies newer SQL scripts. Step3 extracts the package into www,
 * and Step4 restarts the service. The config from Step0 is shared with Step2 and Step3, and
 * progress and the outcome go through the S callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using cyvavo.utilities;

namespace cyvavo.soft.manager
{
    public class UpgradeManger
    {
        /// <summary>
        /// Progress callback set by Excute and called from worker threads; the final success or
        /// error message passes true as a second argument.
        /// </summary>
        ShowTipEvent S;
        private string fileVersion => version.Version;

        public static string C3liteServiceName = "c3lite";
        JaltetoUpgradeConfig config;

        cyvavo.utilities.BrimevoProductVersion version;
        string dbsVersion;
        string www;
        string backup;

        /// <summary>
        /// Sends whichever of the database and file versions has the lower version index, so the
        /// server answers for the part that is further behind; with both equal the file version is
        /// sent.
        /// </summary>
        string VersionForDownloadSql
        {
            get
            {
                if (Helper.GetVersionIndex(this.dbsVersion) < Helper.GetVersionIndex(version.Version))
                    return dbsVersion;
                return version.Version;
            }
        }

        public readonly string connectString = "Data Source=.\\SQLEXPRESS;Integrated Security=true;Initial Catalog=c3lite;";

        public UpgradeManger(string root)
        {
            www = root + "\\www";
            backup = root + "\\backup";
            version = new VersionHelper().Get(this.www + "\\brimevo.ini");
            // An empty result here makes Excute refuse to run, since Step2 needs this value as the
            // baseline for choosing scripts.
            dbsVersion = new cyvavo.orm.SqlDBService(this.connectString).ExecuteScalarString("SELECT VALUE FROM fn_listextendedproperty(default, default, default, default, default, default, default) WHERE NAME = 'version'");
        }

        public void Excute(ShowTipEvent _showTip)
        {
            if(string.IsNullOrEmpty(dbsVersion))
            {
                MessageBox.Show("(数据库版本号缺失，无法使用工具自动更新,请联系技术支持)");
                return;
            }

            this.S = _showTip;
            // The steps run off the calling thread, and any exception from a step skips the
            // remaining steps and is reported through S.
            ThreadPool.QueueUserWorkItem(e =>
            {
                // Order matters: Step0 fills config, which Step2 and Step3 read, and Step1 stops
                // c3lite before the database is backed up and files are overwritten.
                try
                {
                    Step0();
                    Step1();
                    Step2();
                    Step3();
                    Step4();
                    S("升级成功", true);
                }
                catch (Exception ee)
                {
                    S("升级错误:" + ee.Message, true);
                }
            });
        }


        /// <summary>
        /// Makes the same server query as Step0 and also stores config. It returns false only when
        /// LastVersion is non-empty and equals both the file version and the database version.
        /// </summary>
        public bool HasNewVersion()
        {
            string result = new cyvavo.utilities.HttpHelper().Get(string.Format("{0}jalteto/sql/{1}?version={2}", new models.JaltetoUpgrade().ServerHost, version.ProductType, VersionForDownloadSql));
            if (string.IsNullOrEmpty(result))
                cyvavo.utilities.BE.Warning("查询最新版本时发生错误，请稍后重试或联系技术人员");

            config = JsonHelper.Deserialize<JaltetoUpgradeConfig>(result);
            if (!string.IsNullOrEmpty(config.LastVersion) && config.LastVersion == this.fileVersion && config.LastVersion == this.dbsVersion)
            {
                return false;
            }
            return true;
        }

        void Step0()
        {
            string result = new cyvavo.utilities.HttpHelper().Get(string.Format("{0}jalteto/sql/{1}?version={2}", new models.JaltetoUpgrade().ServerHost, version.ProductType, VersionForDownloadSql));
            if (string.IsNullOrEmpty(result))
                cyvavo.utilities.BE.Warning("查询最新版本时发生错误，请稍后重试或联系技术人员");

            config = JsonHelper.Deserialize<JaltetoUpgradeConfig>(result);
            // Both files and database are already at the latest version, so the whole run stops
            // here with an error tip.
            if (config.LastVersion == this.fileVersion && config.LastVersion == this.dbsVersion)
            {
                throw new Exception("当前已经是最新版本，无需升级");
            }

            // When only the database is behind, no package is downloaded; Step3 uses the same test
            // to skip extraction.
            if (fileVersion != config.LastVersion)
            {
                string zip = www + "\\app.zip";
                // Removes any older package so the size polling and the later existence check only
                // see this download.
                Helper.DeleteFile(zip);
                S("正在下载主程文件，此过程预计需要3-5分钟，请稍后...");
                try
                {
                    var _url = $"{new cyvavo.soft.manager.models.JaltetoUpgrade().ServerHost}" + $"jalteto/file/{version.ProductType}?version={config.LastVersion}"; ;
                    using (var wc = new System.Net.WebClient())
                    {
                        // Polling must start before DownloadFile, which blocks until the download
                        // is complete.
                        ShowFileState();
                        wc.DownloadFile(_url, zip);
                        this.appDownloadFinish = true;
                    }

                    if (!File.Exists(zip))
                    {
                        appDownloadFinish = true;
                        S("升级失败，主程文件下载错误");
                    }
                }
                catch (Exception e)
                {
                    S("下载错误：" + e.Message);
                    throw;
                }
                finally
                {
                    // Setting the flag in finally ends the polling loop whether the download
                    // succeeded or threw.
                    appDownloadFinish = true;
                }
            }
        }

        bool appDownloadFinish = false;
        /// <summary>
        /// Checks the partial package every 3 seconds until appDownloadFinish is set, reporting its
        /// size in MB rounded to one decimal; for example, 5,347,737 bytes divided by 1024 twice
        /// gives 5.1.
        /// </summary>
        void ShowFileState()
        {
            appDownloadFinish = false;
            ThreadPool.QueueUserWorkItem(e =>
            {
                while (!appDownloadFinish)
                {
                    System.Threading.Thread.Sleep(3000);
                    if (System.IO.File.Exists(www + "\\app.zip"))
                    {
                        FileInfo file = new FileInfo(www + "\\app.zip");
                        S("正在下载主程文件，此过程预计需要3-5分钟，已下载：" + Math.Round(file.Length / 1024M / 1024M,1)+" MB");
                    }
                }
            });
        }

        void Step1()
        {
            S("正在停止 c3lite 主机服务");
            try
            {
                // Kills every process named c3lite and waits for each to exit before stopping the
                // service of the same name.
                var processes = System.Diagnostics.Process.GetProcessesByName("c3lite");
                foreach (var p in processes)
                {
                    p.Kill();
                    p.WaitForExit();
                }

                // The wait is limited to one minute; a timeout or any other failure in this step
                // is swallowed, and the upgrade continues.
                System.ServiceProcess.ServiceController sc = Helper.GetService(C3liteServiceName);
                if (sc != null && sc.Status != ServiceControllerStatus.Stopped)
                {
                    sc.Stop();
                    sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMinutes(1));
                }
            }
            catch
            {
            }
        }

        void Step2()
        {
            var db = new cyvavo.orm.SqlDBService(this.connectString);
            decimal dbIndex = Helper.GetVersionIndex(dbsVersion);
            S("正在备份数据库...");

            string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "backup";
            cyvavo.utilities.FileHelper.CreateFolder(path);
            string tip = "";
            try
            {
                // The backup file name joins the current file version with a local timestamp to
                // the minute in yyMMddHHmm form.
                var _file = backup + "\\c3lite_" + this.fileVersion + "_" + DateTime.Now.ToString("yyMMddHHmm") + ".bak";
                var _sql = "Backup Database c3lite To disk=@disk";
                db.ExecuteNonQuery(_sql, new[] { new System.Data.SqlClient.SqlParameter("@disk", _file) });

                S("正在调整数据库结构...");
                // Entries are handled in the dictionary's enumeration order. Each entry whose
                // version index is above dbIndex runs its script and sets the version property to
                // its key, then raises dbIndex, so a later entry with a lower or equal key is
                // skipped. For example, database 1.0 with keys 1.1 and 1.2 runs both and ends at
                // 1.2. An entry with an empty script still moves the version forward.
                foreach (var item in config.UpgradeSql)
                {
                    if (dbIndex < Helper.GetVersionIndex(item.Key))
                    {
                        if (!string.IsNullOrEmpty(item.Value))
                        {
                            db.ExecuteNonQuery(item.Value);
                        }
                        db.ExecuteNonQuery("EXEC sys.sp_updateextendedproperty @name=N'version', @value=@value", new[] { new System.Data.SqlClient.SqlParameter("@value", item.Key ?? "") });
                        dbIndex = Helper.GetVersionIndex(item.Key);
                    }
                }
            }
            catch (Exception e)
            {
                // The inner exception's message takes precedence, and it is rethrown only after
                // the pools are cleared.
                tip = e.Message;
                if (e.InnerException != null)
                    tip = e.InnerException.Message;
            }
            finally
            {
                // Drops pooled connections to the database whether or not the scripts succeeded.
                System.Data.SqlClient.SqlConnection.ClearAllPools();
            }

            if (!string.IsNullOrEmpty(tip))
            {
                throw new Exception(tip);
            }
        }

        void DeleteExistsFile()
        {
            List<string> list = new List<string> { "app.zip", "web.config", "appsettings.json", "brimevo.ini" };
            var ds = Directory.GetDirectories(www);
            foreach (var d in ds)
            {
                FileHelper.DeleParentFolder(d);
            }

            var files = new DirectoryInfo(this.www).GetFiles();
            foreach (var file in files)
            {
                string name = file.FullName.Substring(www.Length + 1).ToLower();
                if (!list.Contains(name))
                    FileHelper.DeleteFile(file.FullName);
            }
        }

        void Step3()
        {
            if (fileVersion != config.LastVersion)
            {
                if (config.FullPublish)
                {
                    DeleteExistsFile();
                }

                string zip = this.www + "\\app.zip";
                using (ZipInputStream s = new ZipInputStream(File.OpenRead(zip)))
                {
                    S("文件下载成功，正在解压文件，请稍后...");
                    System.Threading.Thread.Sleep(1500);
                    ZipEntry theEntry;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        // A separator after the first character means the entry sits in a
                        // subfolder, which is created before the entry is written.
                        if (theEntry.Name.LastIndexOfAny(new[] { '\\', '/' }) > 0)
                        {
                            var path = GetEntryPath(theEntry.Name.Substring(0, theEntry.Name.LastIndexOfAny(new[] { '\\', '/' })));
                            if (!Directory.Exists(path))
                            {
                                Directory.CreateDirectory(path); //生成解压目录
                            }
                        }

                        if (theEntry.IsDirectory)
                        {
                            var dir = GetEntryPath(theEntry.Name);
                            if (!Directory.Exists(dir))
                            {
                                Directory.CreateDirectory(dir); //生成解压目录
                            }
                        }
                        else
                        {
                            string fileName = GetEntryPath(theEntry.Name);
                            if (!string.IsNullOrEmpty(fileName))
                            {
                                // Any existing file is deleted and then recreated from the entry.
                                Helper.DeleteFile(fileName);
                                using (FileStream streamWriter = File.Create(fileName))
                                {
                                    int size = 2048000;
                                    byte[] data = new byte[2048000];
                                    // ZipInputStream.Read returns only the current entry's bytes
                                    // and returns 0 at its end, so this loop copies exactly one
                                    // file.
                                    while (true)
                                    {
                                        size = s.Read(data, 0, data.Length);
                                        if (size > 0)
                                        {
                                            streamWriter.Write(data, 0, size);
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    S("文件:" + theEntry.Name + " 复制成功");
                                }
                            }
                        }
                    }
                }
            }
        }

        private string GetEntryPath(string name)
        {
            string root = Path.GetFullPath(this.www).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(root + name.TrimStart('\\', '/'));
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException("压缩包条目路径无效：" + name);
            return full;
        }

        void Step4()
        {
            S("正在重启 c3lite 主机服务");
            System.ServiceProcess.ServiceController sc = Helper.GetService(C3liteServiceName);
            // The service is started only if it exists and is not already running, and the method
            // does not wait for it to reach Running.
            if (sc != null && sc.Status != ServiceControllerStatus.Running)
                sc.Start();
        }
    }
}
