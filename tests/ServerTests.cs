/*
 * Exercises the server's request dispatch, its pipe listener, two HardwareInfo helpers, the
 * upgrade's unzip step and the install wizard's input checks. Most tests call Main.Respond
 * directly and split the reply into status and body. Private members such as Listen, Step3,
 * txtState and OnConfirmInstall are reached by reflection. The wizard tests run the confirm
 * handler on a live form while a timer reads and closes each message box it opens, which lets the
 * otherwise modal flow finish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using cyvavo.soft.manager;
using cyvavo.soft.manager.models;
using cyvavo.utilities;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace tests
{
    public class ServerTests
    {
        // Runs the request through the server's dispatch; the reply is a 4-byte big-endian status
        // and the body, as the client reads it.
        static (int status, byte[] body) Call(VelvilixServicesEventCode code, string data)
        {
            var payload = Main.Respond(new PipeStreamInputArg { code = code, systemId = 7, data = data });
            // A PipeStreamInput with no stream is built only to use its Bytes2Int.
            return (new cyvavo.soft.manager.models.PipeStreamInput(null).Bytes2Int(payload, 0), payload.Skip(4).ToArray());
        }

        static string Ok(VelvilixServicesEventCode code, string data)
        {
            var (status, body) = Call(code, data);
            Assert.Equal(200, status);
            return Encoding.UTF8.GetString(body);
        }

        [Fact]
        public void DispatchConvertsWithKetcher()
        {
            var reply = JsonHelper.Deserialize<KVMap>(Ok(VelvilixServicesEventCode.KetcherConvert,
                "{\"struct\":\"OCC\",\"output_format\":\"chemical/x-chemaxon-cxsmiles\",\"options\":{}}"));
            // OCC converted to CXSMILES comes back in the struct field as CCO.
            Assert.Equal("CCO", reply["struct"]);
        }

        [Fact]
        public void DispatchSavesThenSearchesTheProductIndex()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                Ok(VelvilixServicesEventCode.StProductSave, JsonHelper.Serialize(new StructureIndex { productRID = 5, smiles = "c1ccccc1C", indexFilePath = dir }));
                Ok(VelvilixServicesEventCode.StProductSave, JsonHelper.Serialize(new StructureIndex { productRID = 6, smiles = "CCO", indexFilePath = dir }));
                // Product 5 is a methyl-substituted benzene ring and product 6 is ethanol, so a
                // substructure search for benzene matches only 5. Ids come back each preceded by a
                // comma.
                Assert.Equal(",5", Ok(VelvilixServicesEventCode.StProductSearch,
                    JsonHelper.Serialize(new StructureIndex { smiles = "c1ccccc1", searchType = "Sub", indexFilePath = dir })));
            }
            finally
            {
                // Reset runs in finally, so the index folder is cleared even after a failure.
                Ok(VelvilixServicesEventCode.StProductReset, JsonHelper.Serialize(new StructureIndex { indexFilePath = dir }));
            }
        }

        [Fact]
        public void DispatchPrintsToPdfAndAnswersTheHardwareNumber()
        {
            var page = new Dictionary<string, string> { { "left", "20" }, { "right", "20" }, { "top", "20" }, { "bottom", "20" }, { "header", "body" }, { "headerHtml", "" }, { "footerHtml", "" } };
            // The page settings are sent as string pairs, and the reply body is the PDF itself,
            // checked by its %PDF signature.
            var (status, pdf) = Call(VelvilixServicesEventCode.PrintToPdf, JsonHelper.Serialize(page));
            Assert.Equal(200, status);
            Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
            // HardwareUID answers the same value as HardwareInfo.GetRegistNum, which is 32
            // upper-case hex digits.
            Assert.Equal(new HardwareInfo().GetRegistNum(), Ok(VelvilixServicesEventCode.HardwareUID, ""));
            Assert.Matches("^[0-9A-F]{32}$", Ok(VelvilixServicesEventCode.HardwareUID, ""));
        }

        /// <summary>
        /// Each case fails at a different point: empty data, text that is not JSON, and an
        /// unterminated SMILES. The 500 body then carries the error text.
        /// </summary>
        [Theory]
        [InlineData(VelvilixServicesEventCode.EsInsert, "", "EsInsert")]
        [InlineData(VelvilixServicesEventCode.KetcherConvert, "not-json", "Unexpected character")]
        [InlineData(VelvilixServicesEventCode.GetMolFile, "C1CC(", "SMILES")]
        public void DispatchAnswers500WithTheErrorText(VelvilixServicesEventCode code, string data, string expected)
        {
            var (status, body) = Call(code, data);
            Assert.Equal(500, status);
            Assert.Contains(expected, Encoding.UTF8.GetString(body));
        }

        [Fact]
        public void ServerWindowSaysItCouldNotStartWithoutThePipeName()
        {
            var main = new Main();
            // Show followed by DoEvents lets the window's start-up run; the state box is then
            // checked for the text and number asserted below.
            main.Show();
            Application.DoEvents();
            var state = (Control)typeof(Main).GetField("txtState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
            Assert.Contains("服务无法启动", state.Text);
            Assert.Contains("35996", state.Text);
            main.Hide();
            main.Dispose();
        }

        [Fact]
        public void PipeServerAnswersOneFramedRequestPerConnection()
        {
            // The window's own names are hidden strings, so the listener runs here on a test name.
            string name = "jalteto-test-" + Guid.NewGuid().ToString("N");
            // Listen is private. It runs on a background thread so it does not keep the test
            // process alive.
            var listen = typeof(Main).GetMethod("Listen", BindingFlags.Instance | BindingFlags.NonPublic);
            new System.Threading.Thread(() => listen.Invoke(new Main(), new object[] { name })) { IsBackground = true }.Start();
            // Two connections in a row show that the listener accepts a new client after answering
            // one.
            for (int i = 0; i < 2; i++)
                using (var pipe = new System.IO.Pipes.NamedPipeClientStream(".", name, System.IO.Pipes.PipeDirection.InOut))
                {
                    pipe.Connect(5000);
                    var stream = new cyvavo.soft.manager.models.PipeStreamInput(pipe);
                    // WriteString frames the request and ReadBytes reads the framed reply; the mol
                    // file for CCO contains its M  END line.
                    stream.WriteString(JsonHelper.Serialize(new PipeStreamInputArg { code = VelvilixServicesEventCode.GetMolFile, data = "CCO" }));
                    var reply = stream.ReadBytes();
                    Assert.Equal(200, stream.Bytes2Int(reply, 0));
                    Assert.Contains("M  END", Encoding.UTF8.GetString(reply, 4, reply.Length - 4));
                }
        }

        [Fact]
        public void PortInUseSeesALocalListener()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            // PortInUse is true while the listener holds the port and false once it has stopped.
            Assert.True(new HardwareInfo().PortInUse(port));
            listener.Stop();
            Assert.False(new HardwareInfo().PortInUse(port));
        }

        // Runs the upgrade's unpacking step on www\app.zip. The manager's constructor asks SQL Server
        // for the database version, so it is made bare and given what the step reads.
        [Theory]
        [InlineData("readme.txt")]
        [InlineData("bin/readme.txt")]
        [InlineData("\\bin\\readme.txt")]
        public void UpgradeUnpacksTheAppZip(string entry)
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "www"));
            using (var zip = new ZipOutputStream(File.Create(Path.Combine(root, "www", "app.zip"))) { NameTransform = null })
            {
                zip.PutNextEntry(new ZipEntry(entry));
                zip.Write(Encoding.UTF8.GetBytes("text"), 0, 4);
            }
            // GetUninitializedObject runs no constructor, so only the fields set below hold
            // values.
            var manager = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(UpgradeManger));
            // S receives the tip callback, which does nothing here.
            foreach (var (name, value) in new (string, object)[] { ("www", root + "\\www"), ("version", new BrimevoProductVersion { Version = "1.0.0.1" }),
                ("config", new JaltetoUpgradeConfig { LastVersion = "1.0.0.2" }), ("S", new ShowTipEvent((text, finish) => { })) })
                typeof(UpgradeManger).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, value);
            typeof(UpgradeManger).GetMethod("Step3", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, null);
            // Bare, forward-slash and leading-backslash names all land under www at the same
            // relative path.
            Assert.Equal("text", File.ReadAllText(Path.Combine(root, "www", entry.TrimStart('\\').Replace('\\', '/'))));
            Directory.Delete(root, true);
        }

        // Calls the wizard's confirm handler on the real form; each message box it opens is read and
        // closed by a timer, so the texts come back in order.
        static List<string> Confirm(string company, string phone)
        {
            var form = new DownLoad();
            Set(form, "CompanyName", company);
            Set(form, "ContactWay", phone);
            var texts = new List<string>();
            // A WinForms timer ticks on the UI thread, which keeps pumping messages while a modal
            // box is open, so the tick can close that box.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // Every open form other than the wizard is treated as a message box. Its string
                // fields are joined with | so the message can be found whichever field holds it.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                {
                    texts.Add(string.Join("|", box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                        .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box))));
                    box.Close();
                }
            };
            timer.Start();
            // A null sender and empty arguments are passed to the handler.
            typeof(DownLoad).GetMethod("OnConfirmInstall", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
            timer.Stop();
            // After the handler, the start panel is visible or the form is hidden, and the confirm
            // button is enabled.
            Assert.True(((Control)Field(form, "StartPanel")).Visible || !form.Visible);
            Assert.True(((Control)Field(form, "btnConfirm")).Enabled);
            return texts;
        }

        static object Field(DownLoad form, string name) => typeof(DownLoad).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        static void Set(DownLoad form, string name, string text) => ((Control)Field(form, name)).Text = text;

        [Theory]
        [InlineData("", "13812345678", "请输入企业名称")]
        [InlineData("ab", "13812345678", "长度不能小于三个字符")]
        [InlineData("示例化工有限公司", "", "请输入正确的联系电话")]
        [InlineData("示例化工有限公司", "12345", "手机或固定电话")]
        public void WizardRefusesBadInput(string company, string phone, string message)
        {
            // Each bad input opens exactly one box, and its text holds the expected message.
            Assert.Contains(message, Assert.Single(Confirm(company, phone)));
        }

        [Fact]
        public void WizardStopsAtTheLicenceRequest()
        {
            // A valid name and a landline number pass the checks; the one box that opens is the
            // request error.
            var text = Assert.Single(Confirm("示例化工有限公司", "021-12345678"));
            // The request is signed with the placeholder key the code holds, and no key is made for
            // it, so the request fails before it is sent and installation does not start.
            Assert.Contains("安装申请发生错误，请联系技术支持。原因：", text);
        }
    }
}
