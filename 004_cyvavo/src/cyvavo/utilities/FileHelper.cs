/*
 * Groups static helpers that share no state. They launch programs and shell commands, create,
 * write, read, move and delete files and folders, scale a bitmap into JPEG bytes or Base64 text,
 * and measure drive capacity and file or directory sizes. The thumbnail path runs from a file or a
 * Bitmap into GetThumbImage, whose bytes the Base64 wrappers convert. OverrideText empties a file
 * and then writes through AppendText. Missing files and blank paths raise WarningException in most
 * methods, while the delete helpers do nothing when the target is absent.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Management;

namespace cyvavo.utilities {
    /// <summary>
    /// 文件操作帮助类
    /// </summary>
    public class FileHelper {

        /// <summary>
        /// 启动DOS命令
        /// </summary>
        /// <param name="fileName">值为DOS命令的</param>
        public static void DosCommand(string fileName, string args) {
            // Runs fileName directly rather than through a shell, so it must name an executable.
            // It blocks with no time limit until that program exits, and Close only releases the
            // handle.
            ProcessStartInfo info = new ProcessStartInfo(fileName);
            info.Arguments = args;

            info.CreateNoWindow = false;
            info.UseShellExecute = false;
            Process ps = Process.Start(info);
            ps.WaitForExit();
            ps.Close();

        }

        /// <summary>
        /// Runs the command through cmd.exe /C, so pipes, redirection and built-in commands work,
        /// and returns only standard output; standard error is not captured. A null or empty
        /// command returns an empty string without starting anything, and milliseconds of 0 waits
        /// without limit.
        /// </summary>
        public static string ExecuteDos(string dosCommand, int milliseconds) {

            string output = "";
            //执行结果
            if (dosCommand != null && dosCommand != "") {
                Process process = new Process();
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = "cmd.exe"; ;
                startInfo.Arguments = "/C " + dosCommand;
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardInput = false;
                startInfo.RedirectStandardOutput = true;
                startInfo.CreateNoWindow = true;
                process.StartInfo = startInfo;
                // Any exception here is swallowed and the method returns an empty string. Examples
                // are a failure to start, or a negative timeout other than -1, which WaitForExit
                // rejects.
                try {
                    if (process.Start()) {
                        // Output is read while the command runs, so a full pipe cannot stall it.
                        System.Threading.Tasks.Task<string> reading = process.StandardOutput.ReadToEndAsync();
                        if (milliseconds == 0) process.WaitForExit();
                        else process.WaitForExit(milliseconds);
                        // The read still ends only when the process closes its output, so after a
                        // timeout this can keep waiting.
                        output = reading.Result;

                    }
                } catch {
                } finally {
                    if (process != null) process.Close();
                }
            }
            return output;
        }


        /// <summary>
        /// Joins with a forward slash, so ("logs", "C:/data") creates C:/data/logs, and
        /// CreateDirectory also makes any missing parent folders. Only FolderName is checked for
        /// blank text; a null FolderName throws NullReferenceException at Trim.
        /// </summary>
        public static void CreateFolder(String FolderName, String CreatePath) {
            if (FolderName.Trim().Length > 0) {
                CreatePath = CreatePath + "/" + FolderName.ToString();
                if (!Directory.Exists(CreatePath)) {
                    Directory.CreateDirectory(CreatePath);
                }
            } else {
                throw new WarningException("创建的文件路径不能为空！");
            }
        }

        public static void CreateFolder(string FolderPathName) {
            if (FolderPathName.Trim().Length > 0) {
                if (!Directory.Exists(FolderPathName)) {
                    Directory.CreateDirectory(FolderPathName);
                }
            } else {
                throw new WarningException("创建的文件路径不能为空！");
            }
        }

        /// <summary>
        /// 文件的创建
        /// </summary>
        /// <param name="fileName"></param>
        public static void CreateFile(string fileName, bool throwException = true) {

            // Create opens the file without sharing, so its stream is closed at once to let later
            // opens succeed. An existing file is left untouched and raises a warning only when
            // throwException is true.
            FileInfo fileInfo = new FileInfo(fileName);
            //判断文件是否存在
            if (!fileInfo.Exists) {
                FileStream fs = fileInfo.Create();
                fs.Close();
            } else if (throwException) {
                throw new WarningException("文件已存在");
            }
        }

        public static void AppendText(String fileName, String WriteWord) {
            FileInfo fileInfo = new FileInfo(fileName);
            if (!fileInfo.Exists) throw new WarningException("文件不存在！");

            // FileInfo.AppendText writes UTF-8 at the end of the file, which must already exist.
            StreamWriter streamWriter = fileInfo.AppendText();
            streamWriter.Write(WriteWord);
            streamWriter.Close();
        }

        public static void OverrideText(String fileName, String WriteWord) {
            // The existence check runs first, so OpenOrCreate never creates anything here. Setting
            // the length to 0 empties the file, and the new text is then written through a second
            // open in AppendText, so it ends up in UTF-8.
            FileInfo fileInfo = new FileInfo(fileName);
            if (!fileInfo.Exists) throw new WarningException("文件不存在！");

            // 跳到文件的开头
            FileStream fileStream = File.Open(fileName, FileMode.OpenOrCreate, FileAccess.Write);
            fileStream.Seek(0, SeekOrigin.Begin);
            //将文件大小设置为0
            fileStream.SetLength(0);
            fileStream.Close();

            AppendText(fileName, WriteWord);

        }

        public static String ReaderFileData(String fileName) {
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            // Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on .NET
            // Core and later. A byte-order mark at the start of the file overrides it, because
            // this StreamReader constructor detects one.
            StreamReader sr = new StreamReader(fs, System.Text.Encoding.Default);
            String str = sr.ReadToEnd().ToString();
            sr.Close();
            fs.Close();
            return str;
        }
        /// <summary>
        /// Removes the directory at path itself, together with everything under it. Blank and
        /// missing paths are ignored, and null throws at Trim.
        /// </summary>
        public static void DeleteChildFolder(String path) {
            if (path.Trim().Length > 0) {
                if (Directory.Exists(path)) {
                    //删除目录包括子目录
                    Directory.Delete(path, true);
                }
            }
        }
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="fileName"></param>
        public static void DeleteFile(String fileName) {
            FileInfo fileInfo = new FileInfo(fileName);
            if (fileInfo.Exists)
                fileInfo.Delete();//删除指定文件
        }

        /// <summary>
        /// 删除指定目录
        /// </summary>
        /// <param name="path"></param>
        public static void DeleParentFolder(String path) {
            // Deletes recursively like DeleteChildFolder but has no blank check, so an empty path
            // throws ArgumentException from DirectoryInfo.
            DirectoryInfo dir = new DirectoryInfo(path);
            if (dir.Exists) {
                dir.Delete(true);
            }
        }
        /// <summary>
        /// 文件的移动
        /// </summary>
        /// <param name="path"></param>
        /// <param name="newPath"></param>
        public static void FileMove(String path, String newPath) {
            // MoveTo throws IOException when newPath already exists, so nothing is overwritten.
            FileInfo fileInfo = new FileInfo(path);

            if (!fileInfo.Exists) throw new WarningException("文件不存在！");
            //移动文件
            fileInfo.MoveTo(newPath);

        }

        public static String GetBase64GetThumbImage(String imgPath, int width, int height) {
            // A Bitmap built from a path keeps that file locked until it is disposed, which the
            // using block does after encoding.
            using (Bitmap img = new Bitmap(imgPath)) {
                return GetBase64GetThumbImage(img, width, height);
            }

        }

        public static String GetBase64GetThumbImage(Bitmap img, int width, int height) {
            return System.Convert.ToBase64String(GetThumbImage(img, width, height));
        }



        /// <summary>
        /// 图片压缩并生成JPG字节流
        /// </summary>
        /// <param name="img"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static byte[] GetThumbImage(Bitmap img, int width, int height) {

            //设置图片参数,创建参数对象（压缩质量为75）

            EncoderParameters imgParms = new EncoderParameters();
            long[] quality = new long[] { 75 };
            EncoderParameter imgParm = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
            imgParms.Param[0] = imgParm;

            //设置图片格式为JPG。同时获取其Info对象
            ImageCodecInfo[] Info = ImageCodecInfo.GetImageEncoders();
            ImageCodecInfo myImageCodecInfo = null;
            // Picks the first encoder whose description is exactly "JPEG"; if none matches, the
            // codec is still null when Save is called.
            for (int i = 0; i < Info.Length; i++) {
                if (Info[i].FormatDescription.Equals("JPEG")) {
                    myImageCodecInfo = Info[i];
                    break;
                }
            }

            int dw = width;//计算出该图片应该为多大的宽度
            int dh = height;//计算出该图片应该为多大的高度 
            // Only one target dimension is used. A landscape image is fitted to width and a
            // portrait or square one to height, keeping the aspect ratio and truncating the other
            // side. For 1600x1200 with width 200, dh = 1200 * 200 / 1600 = 150. Smaller images are
            // enlarged, and a very thin image can truncate a side to 0, which makes the Bitmap
            // constructor throw ArgumentException.
            if (img.Width > img.Height) {
                dw = width;
                dh = (int)((decimal)img.Height * ((decimal)width / (decimal)img.Width));
            } else {
                dh = height;
                dw = (int)((decimal)img.Width * ((decimal)height / (decimal)img.Height));
            }
            //创建位图对象（为图片提供色彩等纬度的一个容器）依照宽高度
            using (Bitmap bitmap = new Bitmap(dw, dh)) {

                using (Graphics g = Graphics.FromImage(bitmap)) {
                    //指定高质量的双三次插值法，执行预筛选以确保高质量的收缩。此模式可产生质量最高的转换图像
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // JPEG has no transparency, so the canvas is painted white first and
                    // transparent parts of the source end up white.
                    g.FillRectangle(Brushes.White, 0, 0, dw, dh);
                    g.DrawImage(img, 0, 0, dw, dh);//先对其整体大小

                }
                MemoryStream ms = new MemoryStream();
                bitmap.Save(ms, myImageCodecInfo, imgParms);
                byte[] b = new byte[ms.Length];
                // Save leaves the stream position at the end, so it is rewound before the bytes
                // are copied out.
                ms.Position = 0;
                ms.Read(b, 0, (int)ms.Length);
                ms.Close();
                return b;
            }
        }

        #region 磁盘检测 
        /// <summary>
        /// 获取磁盘总量
        /// </summary>
        /// <param name="str_HardDiskName"></param>
        /// <returns></returns>
        public static long GetHardDiskSpace(string str_HardDiskName) {
            long totalSize = new long();
            // A letter such as "C" becomes "C:\" and is compared case-sensitively with
            // DriveInfo.Name; no match returns 0. The result is whole gibibytes, truncated:
            // 500,107,862,016 bytes / 1,073,741,824 = 465.
            str_HardDiskName = str_HardDiskName + ":\\";
            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            foreach (System.IO.DriveInfo drive in drives) {
                if (drive.Name == str_HardDiskName) {
                    totalSize = drive.TotalSize / (1024 * 1024 * 1024);
                }
            }
            return totalSize;
        }

        /// <summary>
        /// 获取磁盘剩余空间
        /// </summary>
        /// <param name="str_HardDiskName"></param>
        /// <returns></returns>
        public static long GetHardDiskFreeSpace(string str_HardDiskName) {
            // TotalFreeSpace counts all free space on the volume and ignores per-user quotas.
            // Matching and truncation work as in GetHardDiskSpace.
            long freeSpace = new long();
            str_HardDiskName = str_HardDiskName + ":\\";
            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            foreach (System.IO.DriveInfo drive in drives) {
                if (drive.Name == str_HardDiskName) {
                    freeSpace = drive.TotalFreeSpace / (1024 * 1024 * 1024);
                }
            }
            return freeSpace;
        }

        /// <summary>
        /// 获取文件或目录大小
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static long GetFileSize(string filePath) {
            // Returns bytes, not gibibytes. A path that is not an existing file is treated as a
            // directory and its entries are summed recursively. An empty directory gives 0, and a
            // path that exists as neither throws DirectoryNotFoundException.
            long size = 0;
            if (!File.Exists(filePath)) {
                string[] dics = Directory.GetFileSystemEntries(filePath);
                foreach (string dic in dics) {
                    //递归  
                    size += GetFileSize(dic);
                }
            } else {
                FileInfo info = new FileInfo(filePath);
                return info.Length;
            }
            return size;
        }
        #endregion
    }
}
