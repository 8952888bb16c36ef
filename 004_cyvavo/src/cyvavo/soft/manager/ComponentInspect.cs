/*
 * Holds the data kept per hosted site and the static helpers a client-side site manager uses to
 * fill it in. BuildVersion reads the product type and version from the assembly in the site folder
 * and asks the upgrade model for the latest version. It then calls GetConnectString to find the
 * site database and reads the newest version recorded in UPGRADLOG. GetConnectString has two
 * routes: product type 100 gets database details from a remote license service through
 * GetDataFromServer, and other types parse a local config file and let
 * ValidateConnectStringSetting pick the entry that matches the site's host and port. The remaining
 * helpers start or look up Windows services and convert between int and bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ServiceProcess;

using Microsoft.Win32;
using System.Linq;
using cyvavo.utilities;
using System.Data.SqlClient;

namespace cyvavo.soft.manager
{
    /// <summary>
    /// 站点信息
    /// </summary>
    public class SiteItem
    {
        /// <summary>
        /// 产品类型
        /// </summary>
        public int ProductType;

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName;

        /// <summary>
        /// 域名
        /// </summary>
        public string Host;

        /// <summary>
        /// 物理目录
        /// </summary>
        public string PhysicalPath;

        /// <summary>
        /// 最新版
        /// </summary>
        public string LastVersion;

        /// <summary>
        /// 文件版本
        /// </summary>
        public string FileVersion;

        /// <summary>
        /// 数据库版本
        /// </summary>
        public string DbsVersion;

        public string VersionForDownloadSql
        {
            get
            {
                if (Helper.GetVersionIndex(DbsVersion) < Helper.GetVersionIndex(LastVersion))
                    return DbsVersion;
                else
                    return FileVersion;
            }
        }

        /// <summary>
        /// 实例名称
        /// </summary>
        public string InstanceName;

        /// <summary>
        /// 应用程序池名称
        /// </summary>
        public string AppPoolName;

        /// <summary>
        /// 站点状态
        /// </summary>
        public string State;
    }

    public class JaltetoUpgradeConfig
    {
        /// <summary>
        /// 最新版本
        /// </summary>
        public string LastVersion;

        /// <summary>
        /// 完整更新
        /// </summary>
        public bool FullPublish;

        /// <summary>
        /// 需要执行的SQL脚本
        /// </summary>
        public Dictionary<string, string> UpgradeSql;

        public JaltetoUpgradeConfig()
        {
            // Starts empty, so callers can add scripts without a null check.
            this.UpgradeSql = new Dictionary<string, string>();
        }
    }

    public class SiteConnectStringSetting
    {
        public string host;
        public string connectString;
        public string port;
        public string theme;
        public string themeColor;
        public string dbName;
    }

    /// <summary>
    /// 通用助手操作类（客户端用）
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Reads four bytes from offset as a big-endian value by reversing them before BitConverter
        /// decodes them on a little-endian machine. For example, bytes 00 00 01 02 give 258. offset
        /// + 3 must lie inside pbData.
        /// </summary>
        public static int Bytes2Int(byte[] pbData, int offset = 0)
        {
            byte[] by_tmp = new byte[4];
            by_tmp[3] = pbData[0 + offset];
            by_tmp[2] = pbData[1 + offset];
            by_tmp[1] = pbData[2 + offset];
            by_tmp[0] = pbData[3 + offset];
            int n_t1 = BitConverter.ToInt32(by_tmp, 0);
            return n_t1;
        }

        /*
        * 标题：int类型转byte数组类型
        * 说明：将int参数按从右到左的方式转换成byte类型数组
        * 范例：byte[] byResult = Int2Bytes(Sample);
        */
        /// <summary>
        /// int类型转byte数组类型
        /// </summary>
        public static byte[] Int2Bytes(int value)
        {
            byte[] des = new byte[4];
            int temp = value;
            int index = 3;

            // Fills the array from index 3 downward, so the result is big-endian and round-trips
            // with Bytes2Int: 258 gives des[3]=2 and des[2]=1. The loop runs only while temp > 0,
            // so zero and negative input leave all four bytes zero.
            while (temp > 0 && index >= 0)
            {
                des[index] = (byte)(temp % 256);
                temp = temp / 256;
                index--;
            }
            return des;
        }

        /// <summary>
        /// 转换磁盘单位（B转换到指定单位）
        /// </summary>
        public static decimal ConvertDiskUnit(decimal size, string unit)
        {
            decimal result = 0;
            string[] units = { "b", "kb", "mb", "gb" };
            // The unit is matched case-insensitively. "b" (index 0) and any unknown unit (index
            // -1) return size unchanged. For example, 3145728 with "MB" has index 2 and is divided
            // by 1024² to give 3.
            int index = Array.IndexOf(units, unit.ToLower());
            if (index > 0)
            {
                result = size / (decimal)(Math.Pow((double)1024, index));
            }
            else
                result = size;

            return result;
        }

        public static decimal GetVersionIndex(string version)
        {
            var versions = version.Split('.');

            decimal v = Convert.ToDecimal(versions[3]) / 100000000;
            v += Convert.ToDecimal(versions[2]);
            v += Convert.ToDecimal(versions[1]) * 100;
            v += Convert.ToDecimal(versions[0]) * 10000;

            return v;
        }

        /// <summary>
        /// Does nothing when the file is absent.
        /// </summary>
        public static void DeleteFile(string fileName)
        {
            System.IO.FileInfo info = new System.IO.FileInfo(fileName);
            if (info.Exists)
                info.Delete();
        }

        /// <summary>
        /// Checks this tool's own assembly in the application base folder. It returns true when the
        /// server reports a non-empty latest version that differs as a string from the current one.
        /// Any exception, including a network failure, gives false.
        /// </summary>
        public static bool ToolNeedUpgrade()
        {
            try
            {
                var assemblyFile = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + Global.AssemblyFileName;

                var file = new VersionHelper().Get(assemblyFile);

                if (file.ProductType > 0 && !string.IsNullOrEmpty(file.Version))
                {
                    var version = new models.JaltetoUpgrade().GetLastVersion(file.Version, file.ProductType);

                    return !string.IsNullOrEmpty(version) && version!= file.Version;
                }
            }
            catch
            {

            }
            return false;
        }

        public static void BuildVersion(SiteItem site)
        {
            var assemblyFile = site.PhysicalPath + Global.AssemblyFileName;

            if (System.IO.File.Exists(assemblyFile))
            {
                var file = new VersionHelper().Get(assemblyFile);

                site.FileVersion = file.Version;
                site.ProductType = file.ProductType;
                site.ProductName = file.ProductName;

                // LastVersion is set only when the assembly file exists.
                site.LastVersion = new models.JaltetoUpgrade().GetLastVersion(site.FileVersion, site.ProductType);

                
            }

            // The database lookup runs even without the assembly file. In that case ProductType
            // keeps its earlier value (0 by default), so the config-file route is taken.
            var connStr = GetConnectString(site, out var dbName);

            if (!string.IsNullOrEmpty(connStr))
            {
                var service = new orm.SqlDBService(connStr);

                // Takes the VERSION of the newest UPGRADLOG row by TIME.
                site.DbsVersion = service.ExecuteScalarString("SELECT TOP 1 VERSION FROM UPGRADLOG ORDER BY TIME DESC");
            }
        }

        /// <summary>
        /// Posts the JSON-serialized pack to {ServerHost}/{api}/{method} and deserializes the reply
        /// as T. Any failure is rethrown as a WarningException that carries the method name and the
        /// original message, but not the original exception.
        /// </summary>
        public static T GetDataFromServer<T>(string method, velvilix.sdk.APIDataPack pack, string api)
        {
            try
            {
                var url = new models.JaltetoUpgrade().ServerHost;

                var http = new utilities.HttpHelper();

                var web_data = http.PostJson($@"{url}/{api}/{method}", JsonHelper.Serialize(pack));

                return JsonHelper.Deserialize<T>(web_data);
            }
            catch (Exception ex)
            {
                throw new System.ComponentModel.WarningException($@"调用{method}出错了：" + ex.Message);
            }
        }

        public static string GetConnectString(SiteItem site, out string dbName)
        {
            try
            {
                string[] ts = site.Host.Split(' ')[0].Split(':');

                string _nport = ts[ts.Length - 1].Trim();
                if (string.IsNullOrEmpty(_nport))
                    _nport = "127.0.0.1";

                if (site.ProductType == 100)
                {
                    // A non-80 port is kept in the host key, so "shop" on port 8080 is sent as
                    // "shop:8080".
                    if (ts[1] != "80")
                        _nport += $@":{ts[1]}";
                    // Sets a static key that applies to every pack built afterwards, including
                    // those built in CreateLincese.
                    velvilix.sdk.APIDataPackValidate.APIDataPackEncryptKey = "<API_ENCRYPT_KEY>";
                    var t = utilities.FileHelper.ReaderFileData($@"{site.PhysicalPath}\bin\license.json");
                    var _licenseData = utilities.JsonHelper.Deserialize<Dictionary<string, object>>(t);
                    var _licenseType = _licenseData["Type"].ToString();
                    var _licenseCode = _licenseData["LicenseCode"].ToString();
                    // For a "License" type, the host key is sent as the first field; for any other
                    // type, the license code is sent. The server method becomes "Load" plus the
                    // type, for example "LoadLicense".
                    var pack = new velvilix.sdk.APIDataPack(_licenseType == "License" ? _nport : _licenseCode, _licenseCode);
                    var dt = GetDataFromServer<System.Data.DataSet>($"Load{_licenseType}", pack, "license");
                    var _row = dt.Tables[0].Rows[0];
                    dbName = utilities.TH.GetString(_row["DBName"]);
                    // Builds an integrated-security connection from DBServer and DBName in the
                    // first returned row.
                    return string.Format("Data Source={0};Initial Catalog={2};Integrated Security=True", _row["DBServer"], _row["DBSName"], _row["DBName"], _row["DBName"]);
                }
                else
                {
                    // Other product types read the connection strings from conf\lwic.conf as plain
                    // text.
                    var xml = utilities.FileHelper.ReaderFileData($@"{site.PhysicalPath}\conf\lwic.conf");
                    var start = xml.IndexOf("<connectionStrings>");
                    var end = xml.IndexOf("</connectionStrings>");

                    xml = xml.Substring(start + 13, end - start - 13);

                    var configs = xml.Split('<');

                    var list = new List<string>();
                    foreach (var config in configs)
                    {
                        // Only "add " elements are used. Each contributes the text between
                        // connectionString=" and the next quote.
                        if (config.StartsWith("add "))
                        {
                            start = config.IndexOf("connectionString=\"");

                            var cs = config.Substring(start + 18, config.IndexOf('"', start + 18) - start - 18);

                            list.Add(cs);
                        }
                    }

                    // ts[1] must be numeric. A non-numeric port throws, and the catch below
                    // swallows it.
                    var cSetting = ValidateConnectStringSetting(list, _nport, Convert.ToInt32(ts[1]));
                    if (cSetting != null)
                    {
                        dbName = cSetting.dbName;

                        return cSetting.connectString;
                    }
                }
            }
            catch { }

            // Any exception, or no matching entry, ends here with an empty connection string and
            // dbName. BuildVersion checks for the empty string.
            dbName = "";
            return "";
        }


        static SiteConnectStringSetting ValidateConnectStringSetting(List<string> values, string host, int port)
        {
            foreach (var row in values)
            {
                var ts = row.Split('@');

                SiteConnectStringSetting setting = new SiteConnectStringSetting();

                setting.host = ts[0];
                setting.port = ts[1];
                setting.connectString = ts[2];
                if (ts.Length > 3)
                    setting.theme = ts[3];
                if (ts.Length > 4)
                    setting.themeColor = ts[4];

                // dbName is taken from between "Initial Catalog=" and the next ';'. It is searched
                // inside the text after the first '=' of the third field, which ends at a ';'
                // looked for from ten characters past that '='.
                var start = setting.connectString.IndexOf('=');
                var end = setting.connectString.IndexOf(";", start + 10);

                var connectString = setting.connectString.Substring(start + 1, end - start - 1);

                start = connectString.IndexOf("Initial Catalog=");
                end = connectString.IndexOf(';', start + 16);
                setting.dbName = connectString.Substring(start + 16, end - start - 16);


                if (!(setting.host == "127.0.0.1" || host == "127.0.0.1" || setting.host.Split(',').Contains(host)))
                    continue;

                //port
                if (setting.port == "127.0.0.1" || port.ToString() == setting.port)
                    return setting;

            }
            // No entry matched.
            return null;
        }

        /// <summary>
        /// 启动指定名称的服务
        /// </summary>
        public static bool StartService(string name)
        {
            // Looks for an exact ServiceName match. The service is started when it is not running,
            // and true comes back without waiting for it to reach Running. Returns false when no
            // service has that name.
            ServiceController[] services = ServiceController.GetServices();
            foreach (ServiceController service in services)
            {
                if (service.ServiceName == name)
                {
                    if (service.Status != ServiceControllerStatus.Running)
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
        /// Returns the first exact ServiceName match, or null.
        /// </summary>
        public static ServiceController GetService(string name)
        {
            ServiceController[] services = ServiceController.GetServices();
            foreach (ServiceController service in services)
            {
                if (service.ServiceName == name)
                {
                    return service;
                }
            }
            return null;
        }

       

        /// <summary>
        /// Sets the shared encryption key, packs the serialized input with the product type, and
        /// calls method "CreateLincese" plus the type on the license API. For example, type 100
        /// calls "CreateLincese100".
        /// </summary>
        public static velvilix.sdk.license.LicenseResult CreateLincese(velvilix.sdk.license.LicenseRegistInput input, int productType)
        {
            velvilix.sdk.APIDataPackValidate.APIDataPackEncryptKey = "<API_ENCRYPT_KEY>";

            var pack = new velvilix.sdk.APIDataPack(JsonHelper.Serialize(input), productType.ToString());

            return GetDataFromServer<velvilix.sdk.license.LicenseResult>($"CreateLincese{productType}", pack, "license");
        }
    }
}
