/*
 * Updates an installed application in place from an update server. Main reads the product record
 * from brimevo.ini in the application folder into the static ver field. It kills the running
 * processes chosen by ProductType, runs UpgradeFiles, restarts those same processes and prints the
 * outcome. UpgradeFiles asks the server for the latest version through GetLastVersion, downloads a
 * zip keyed by the current and latest versions, and extracts it over the application folder. It
 * skips any entry that resolves outside that folder. Main must set ver before either network
 * method runs, since both build their URLs from it.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace install
{
    class Program
    {
        /// <summary>
        /// Paths are appended directly to this value, so a configured ServerHost must end with a
        /// slash.
        /// </summary>
        private static readonly string ServerHost = System.Configuration.ConfigurationManager.AppSettings["ServerHost"] ?? "https://update.example/";
        /// <summary>
        /// Set once in Main and read by GetLastVersion and UpgradeFiles.
        /// </summary>
        private static BrimevoProductVersion ver;
        static void Main(string[] args)
        {
            var root = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            var helper = new VersionHelper();
            ver = helper.Get(root + "\\brimevo.ini");

            Console.WriteLine("正在关闭进程");
            List<string> processNames = new List<string>();
            // ProductType 201 selects a different process name. The same name is used to kill the
            // process and to find its executable when restarting.
            if (ver.ProductType == 201)
                processNames.Add("Jalteto C3lite Server");
            else
                processNames.Add("Jalteto");
            foreach (var processName in processNames)
            {
                var processes = System.Diagnostics.Process.GetProcessesByName(processName);
                foreach (System.Diagnostics.Process p in processes)
                {
                    // The running processes are stopped so their files can be replaced during
                    // extraction.
                    p.Kill();
                }
            }

            // The result only chooses the final message. The processes are restarted whether or
            // not the upgrade succeeded.
            bool upgraded = UpgradeFiles(root);

            Console.WriteLine("正在重启进程");
            foreach (var processName in processNames)
            {
                System.Diagnostics.Process.Start(root + "/" + processName + ".exe");
            }
            Console.WriteLine(upgraded ? "升级成功" : "升级失败");
        }

        /// <summary>
        /// Accepts a certificate only when there are no policy errors.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }

        private static string GetLastVersion()
        {
            try
            {
                string url = $"{ServerHost}jalteto/version/{ver.ProductType}?version={ver.Version}";
                HttpWebRequest request = null;
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    // This callback is set process-wide on ServicePointManager, so it also applies
                    // to the later WebClient download.
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                    request = WebRequest.Create(url) as HttpWebRequest;
                    request.ProtocolVersion = HttpVersion.Version10;
                }
                else
                {
                    request = WebRequest.Create(url) as HttpWebRequest;
                }
                request.Method = HttpMethod.Get.Method;
                // 20 seconds.
                request.Timeout = 20000;

                string result = string.Empty;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream(),Encoding.UTF8))
                    {
                        // The whole response body, with any whitespace, is taken as the latest
                        // version string and goes into the download URL unchanged.
                        result = reader.ReadToEnd().ToString();
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Any failure returns null, which makes UpgradeFiles report failure without
                // touching any files. This includes network errors and error statuses that
                // GetResponse throws as WebException.
                Console.WriteLine("版本查询失败：" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns true only when the version query, the download and the extraction all complete.
        /// A failed download returns before anything in root changes.
        /// </summary>
        private static bool UpgradeFiles(string root)
        {
            var lastest = GetLastVersion();
            if (lastest == null)
            {
                return false;
            }
            // The current version goes in the path and the latest version in the query, e.g.
            // "…jalteto/file/1.0?version=1.1".
            string url = $"{ServerHost}jalteto/file/{ver.Version}?version={lastest}";
            // The zip is saved in the current working directory, which is not necessarily root.
            string local = System.Environment.CurrentDirectory + @"\app.zip";

            using (WebClient http = new WebClient())
            {
                Console.WriteLine("正在下载主程文件，请稍后...");
                try
                {
                    http.DownloadFile(url, local);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("下载错误：" + ex.Message);
                    return false;
                }
            }
            try
            {
                using (ZipInputStream zis = new ZipInputStream(File.OpenRead(local)))
                {
                    Console.WriteLine("文件下载成功，正在解压文件，请稍后...");
                    Thread.Sleep(500);
                    ZipEntry theEntry;
                    while ((theEntry = zis.GetNextEntry()) != null)
                    {
                        // Entries whose name resolves outside root, for example through "..", are
                        // silently skipped.
                        if (!IsUnderRoot(root, root + theEntry.Name))
                        {
                            continue;
                        }
                        // Entry names are treated as backslash-separated and starting with one.
                        // For "\bin\a.dll" the last backslash is at index 4, so the folder
                        // root+"\bin" is created if missing.
                        if (theEntry.Name.LastIndexOf(@"\") > 0)
                        {
                            string dirName = theEntry.Name.Substring(0, theEntry.Name.LastIndexOf('\\'));
                            if (!Directory.Exists(root + dirName))
                            {
                                Directory.CreateDirectory(root + dirName);
                            }
                        }
                        if (theEntry.IsDirectory)
                        {
                            if (!Directory.Exists(root + theEntry.Name))
                            {
                                Directory.CreateDirectory(root + theEntry.Name);
                            }
                        }
                        else
                        {
                            string fileName = root + theEntry.Name;
                            // Only the exact names "\install.exe" and "\install.exe.config" are
                            // redirected, to install_temp.exe and install_temp.exe.config.
                            if (theEntry.Name == @"\install.exe")
                                fileName = root + "\\install_temp.exe";
                            else if (theEntry.Name == @"\install.exe.config")
                                fileName = root + "\\install_temp.exe.config";
                            if (!string.IsNullOrEmpty(fileName))
                            {
                                // Any existing file is removed, then recreated from the entry.
                                DeleteFile(fileName);
                                using (FileStream streamWriter = File.Create(fileName))
                                {
                                    int size = 2048000;
                                    byte[] data = new byte[2048000];
                                    while (true)
                                    {
                                        // ZipInputStream.Read returns data for the current entry
                                        // only and 0 at its end, so this loop copies exactly one
                                        // entry.
                                        size = zis.Read(data, 0, data.Length);
                                        if (size > 0)
                                        {
                                            streamWriter.Write(data, 0, size);
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    Console.WriteLine("文件:" + theEntry.Name + " 复制成功");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Files already extracted before the error stay in place. Only the downloaded zip
                // is removed.
                Console.WriteLine("升级程序发生错误：" + ex.Message);
                DeleteFile(local);
                return false;
            }
            DeleteFile(local);
            Thread.Sleep(1000);
            Console.WriteLine("升级完成");
            return true;
        }

        /// <summary>
        /// Both paths are normalised with GetFullPath and compared case-insensitively. For example,
        /// root "C:\app\" with "C:\app\..\x" resolves to "C:\x" and is rejected.
        /// </summary>
        private static bool IsUnderRoot(string root, string path)
        {
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(root) ? "." : root);
            // The trailing separator stops a sibling such as "C:\app2" from matching the prefix
            // "C:\app".
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path);
            // Accepts the root folder itself when it is given without a trailing separator.
            if (!full.EndsWith(Path.DirectorySeparatorChar.ToString()) && string.Equals(full + Path.DirectorySeparatorChar, baseDir, StringComparison.OrdinalIgnoreCase))
                return true;
            return full.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Does nothing when the file is missing.
        /// </summary>
        private static void DeleteFile(string fileName)
        {
            FileInfo fileInfo = new FileInfo(fileName);
            if (fileInfo.Exists) fileInfo.Delete();
        }
    }
}
