/*
 * Runs the installer end to end. Each test builds a temporary product folder holding install.exe,
 * a tiny compiled product program and a version file. It packs a release zip for
 * UpdateServer.Server and starts install.exe under Mono. It then checks the files unpacked, the
 * messages printed and that the product was launched again. RunInstall owns this setup and stops
 * the server even when an assertion fails, and AssertStarted polls for the marker file the product
 * writes. Two more tests call VersionHelper.Get directly on a version file's key:value lines.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using install;
using Xunit;

namespace tests
{
    public class InstallTests
    {
        /// <summary>
        /// Name under which RunInstall writes the compiled program into the product folder; the
        /// first test also packs it as a release entry.
        /// </summary>
        private const string Product = "Jalteto C3lite Server.exe";
        // A product program that leaves "started" beside itself when run.
        private static readonly Lazy<byte[]> ProductExe = new Lazy<byte[]>(() =>
        {
            // Lazy compiles once per test run, so every test shares these bytes; the program is
            // compiled to a GUID-named temp path and only its bytes are kept.
            string exe = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".exe");
            // BaseDirectory puts the marker beside whichever copy of the program runs, not in the
            // working directory it is started from.
            var result = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { GenerateExecutable = true, OutputAssembly = exe },
                "class P { static void Main() { System.IO.File.WriteAllText(System.AppDomain.CurrentDomain.BaseDirectory + \"started\", \"\"); } }");
            // A compile error fails here, instead of surfacing later as a missing marker.
            Assert.Empty(result.Errors);
            return File.ReadAllBytes(exe);
        });

        // Lays out an installed product at 1.0.0.1 in {work}/product, serves release 1.0.0.2 holding
        // the entries (no release without entries) from the stand-in update server, and runs
        // install.exe there under Mono. Gives what it prints.
        private static string RunInstall(string work, params (string name, byte[] data)[] entries)
        {
            // product is where install.exe runs and unpacks; releases is the folder whose zips the
            // update server serves.
            string product = Directory.CreateDirectory(Path.Combine(work, "product")).FullName;
            string releases = Directory.CreateDirectory(Path.Combine(work, "releases")).FullName;
            // The installer and its zip library are copied out of the test output folder, so
            // install.exe runs as its own copy inside product.
            foreach (string file in new[] { "install.exe", "ICSharpCode.SharpZipLib.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(product, file));
            File.WriteAllBytes(Path.Combine(product, Product), ProductExe.Value);
            // CRLF-separated key:value lines, the same form VersionHelperReadsTheKeyValueLines
            // checks.
            File.WriteAllText(Path.Combine(product, "brimevo.ini"), "ProductType:201\r\nProductName:C3lite\r\nVersion:1.0.0.1\r\n");
            // Writing no zip is how InstallReportsAFailedUpgradeAndRestartsTheProduct makes the
            // version query fail.
            if (entries.Length > 0)
            {
                // NameTransform = null writes the given names as they stand, so leading
                // backslashes and '..' segments reach the installer.
                using (var zip = new ZipOutputStream(File.Create(Path.Combine(releases, "1.0.0.2.zip"))) { NameTransform = null })
                    foreach (var (name, data) in entries)
                    {
                        zip.PutNextEntry(new ZipEntry(name));
                        zip.Write(data, 0, data.Length);
                    }
            }

            // Binding to port 0 lets the OS choose a free port; the probe is stopped at once so
            // the update server can bind that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The config file beside install.exe sets ServerHost to the chosen loopback port.
            File.WriteAllText(Path.Combine(product, "install.exe.config"), "<configuration><appSettings><add key=\"ServerHost\" value=\"http://127.0.0.1:" + port + "/\" /></appSettings></configuration>");
            var server = new UpdateServer.Server(port, releases);
            server.Start();
            try
            {
                // UseShellExecute must be false for standard output to be redirected, and
                // redirection is what lets the printed messages be asserted.
                var start = new ProcessStartInfo("mono", "install.exe") { WorkingDirectory = product, UseShellExecute = false, RedirectStandardOutput = true };
                // MONO_IOMAP=all lets Mono accept backslashes and case differences in paths, which
                // the Windows-style names used here need.
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (Process p = Process.Start(start))
                {
                    // Output is read to the end before waiting, so a full pipe buffer cannot block
                    // the child while the test waits for it to exit.
                    string output = p.StandardOutput.ReadToEnd();
                    // A 60-second limit turns a hung installer into a failure instead of a stalled
                    // run.
                    Assert.True(p.WaitForExit(60000));
                    Assert.Equal(0, p.ExitCode);
                    return output;
                }
            }
            finally
            {
                // Stopping in finally frees the port even when an assertion above throws.
                server.Stop();
            }
        }

        /// <summary>
        /// Each call makes a new GUID-named folder under temp, so tests never share files.
        /// </summary>
        private static string NewWork() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        [Fact]
        public void InstallUnpacksTheNewestReleaseAndRestartsTheProduct()
        {
            string work = NewWork(), product = Path.Combine(work, "product");
            byte[] installer = Encoding.UTF8.GetBytes("new installer");
            // Entry names begin with a backslash and use backslashes as separators; the checks
            // below expect them under product, with the folders created.
            Assert.Contains("升级成功", RunInstall(work, (@"\install.exe", installer), (@"\" + Product, ProductExe.Value),
                (@"\www\wwwroot\index.html", new byte[] { 1 }), (@"\bin\x64\note.txt", new byte[] { 2 })));
            Assert.Equal(new byte[] { 1 }, File.ReadAllBytes(Path.Combine(product, "www", "wwwroot", "index.html")));
            Assert.Equal(new byte[] { 2 }, File.ReadAllBytes(Path.Combine(product, "bin", "x64", "note.txt")));
            // The release's install.exe lands as install_temp.exe, while the running install.exe
            // keeps its old bytes.
            Assert.Equal(installer, File.ReadAllBytes(Path.Combine(product, "install_temp.exe")));
            Assert.NotEqual(installer, File.ReadAllBytes(Path.Combine(product, "install.exe")));
            AssertStarted(product);
        }

        private static void AssertStarted(string product)
        {
            // Polls up to 100 times at 100 ms, about 10 s, since the marker may appear only after
            // install.exe has exited.
            for (int i = 0; i < 100 && !File.Exists(Path.Combine(product, "started")); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(Path.Combine(product, "started")));
        }

        [Fact]
        public void InstallReportsAFailedUpgradeAndRestartsTheProduct()
        {
            // No release: the version query fails, so nothing is downloaded.
            string work = NewWork();
            string output = RunInstall(work);
            // Without the download message, the failure is shown to come before any download.
            Assert.DoesNotContain("正在下载", output);
            Assert.Contains("升级失败", output);
            AssertStarted(Path.Combine(work, "product"));
            // A folder stands where a file goes, so unpacking stops partway.
            work = NewWork();
            // A directory named data.txt makes writing the entry of that name fail.
            Directory.CreateDirectory(Path.Combine(work, "product", "data.txt"));
            output = RunInstall(work, (@"\data.txt", new byte[] { 1 }));
            Assert.DoesNotContain("升级完成", output);
            Assert.Contains("升级失败", output);
            AssertStarted(Path.Combine(work, "product"));
        }

        [Fact]
        public void InstallSkipsAnEntryOutsideTheFolder()
        {
            string work = NewWork();
            // The \..\ entry would resolve to work, one level above product. It is skipped, and
            // the entry after it is still unpacked, so skipping does not stop the rest.
            RunInstall(work, (@"\..\escape.txt", new byte[] { 1 }), (@"\inside.txt", new byte[] { 2 }));
            Assert.False(File.Exists(Path.Combine(work, "escape.txt")));
            Assert.True(File.Exists(Path.Combine(work, "product", "inside.txt")));
        }

        [Fact]
        public void VersionHelperReadsTheKeyValueLines()
        {
            string ini = Path.GetTempFileName();
            // Other:x is a key the helper has no field for, mixed in between the known ones.
            File.WriteAllText(ini, "ProductType:201\r\nProductName:C3lite\r\nOther:x\r\nVersion:1.0.0.1\r\n");
            BrimevoProductVersion v = new VersionHelper().Get(ini);
            Assert.Equal((201, "C3lite", "1.0.0.1"), (v.ProductType, v.ProductName, v.Version));
        }

        [Fact]
        public void VersionHelperGivesAnEmptyProductWithoutTheFile()
        {
            BrimevoProductVersion v = new VersionHelper().Get(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini"));
            // A missing file gives default values instead of an exception.
            Assert.Equal((0, null, null), (v.ProductType, v.ProductName, v.Version));
        }
    }
}
