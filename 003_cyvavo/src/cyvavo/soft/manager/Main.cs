/*
 * Runs the service window and its named-pipe server. On load, a background thread for each pipe
 * name loops: it creates a server instance, waits for a client and hands the connected stream to a
 * thread-pool worker. Serve reads one JSON request, Respond frames the reply with a status, and
 * Dispatch routes the request code to the structure, Ketcher, Lucene, upgrade or hardware handler.
 * ShowTip posts a timestamped line into the request list through the static window field, because
 * workers run off the window's thread.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using cyvavo.soft.manager.models;
using cyvavo.utilities;

namespace cyvavo.soft.manager
{
    /// <summary>
    /// The server window. On load it runs the pipe server that VelvilixServicesClient talks to: one
    /// request per connection, handed by its code to the handler that answers it.
    /// </summary>
    public partial class Main : Form
    {
        /// <summary>
        /// Set by the constructor so that the static ShowTip can reach the list box; ShowTip is
        /// also handed to the upgrade as a progress callback.
        /// </summary>
        static Main window;

        public Main()
        {
            InitializeComponent();
            window = this;
        }

        private void Main_Load(object sender, EventArgs e)
        {
            // The word lookups and the thread starts are guarded here; an error on a listener
            // thread after it has started does not reach this catch.
            try
            {
                // The pipe names are the ones the client's constructors ask Laguage for.
                foreach (var pipeName in new[] { Laguage.Current.GetWords(35996), Laguage.Current.GetWords(36026) })
                    new Thread(() => Listen(pipeName)) { IsBackground = true }.Start();
                txtState.Text = "服务已启动，正在监听请求";
            }
            catch (Exception ex)
            {
                txtState.Text = "服务无法启动：" + ex.Message;
            }
        }

        private void Main_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the window ends the application; the listener threads are background
            // threads, so they do not keep the process alive.
            Application.Exit();
        }

        void Listen(string pipeName)
        {
            while (true)
            {
                // MaxAllowedServerInstances lets a new instance be made for the same name while
                // earlier ones are still being served, so clients can connect while workers
                // answer.
                var server = new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
                server.WaitForConnection();
                // Each loop pass has its own server variable, so the worker keeps the stream it
                // was given, and the listener goes straight back to wait on a fresh instance.
                ThreadPool.QueueUserWorkItem(i => Serve(server));
            }
        }

        void Serve(NamedPipeServerStream server)
        {
            // The using disposes the pipe after one request and one reply, which ends the
            // connection; a client connects again for each request.
            using (server)
            {
                try
                {
                    var stream = new PipeStreamInput(server);
                    var arg = JsonHelper.Deserialize<PipeStreamInputArg>(stream.ReadString());
                    var reply = Respond(arg);
                    stream.WriteBytes(reply);
                    // Logs the request code with the first four bytes of the reply read back as a
                    // number, which is the status, 200 or 500.
                    ShowTip(arg.code + "：" + Helper.Bytes2Int(reply, 0));
                }
                catch (Exception ex)
                {
                    // Read, parse and write errors are logged here, and nothing is sent back;
                    // handler errors have already become a 500 reply inside Respond.
                    ShowTip("请求处理失败：" + ex.Message);
                }
            }
        }

        static void ShowTip(string msg, bool finish = false)
        {
            if (window != null && window.IsHandleCreated)
                window.BeginInvoke(new sg.code.ThreadMethodNoParms(() => window.lstRequests.Items.Add(DateTime.Now.ToString("HH:mm:ss ") + msg)));
        }

        /// <summary>
        /// Answers one request: a 4-byte big-endian status, then the body. 200 carries the handler's
        /// result; any exception answers 500 with its message as UTF-8 text.
        /// </summary>
        public static byte[] Respond(PipeStreamInputArg arg)
        {
            int status = 200;
            byte[] body;
            try
            {
                body = Dispatch(arg);
            }
            catch (Exception ex)
            {
                status = 500;
                body = Encoding.UTF8.GetBytes(ex.Message);
            }
            // For a 3-byte body the payload is 7 bytes: status in bytes 0 to 3, body in bytes 4 to
            // 6. An empty body gives just the 4 status bytes.
            var payload = new byte[body.Length + 4];
            Helper.Int2Bytes(status).CopyTo(payload, 0);
            body.CopyTo(payload, 4);
            return payload;
        }

        /// <summary>
        /// Cases that return send the handler's bytes. Cases that break send an empty body, which
        /// Respond still frames as 200. An unknown code throws, so it reaches the client as a 500
        /// carrying the message.
        /// </summary>
        static byte[] Dispatch(PipeStreamInputArg arg)
        {
            string data = arg.data;
            switch (arg.code)
            {
                case VelvilixServicesEventCode.GetReactionPropertys: return StructureSearch.GetReactionPropertys(data);
                case VelvilixServicesEventCode.GetMolPropertys: return StructureSearch.GetMolPropertys(data);
                case VelvilixServicesEventCode.GetMolFile: return StructureSearch.GetMolFile(data);
                case VelvilixServicesEventCode.GetImageBySmiles: return StructureSearch.GetImageBySmiles(data);
                case VelvilixServicesEventCode.StProductSave: StructureSearch.Product.Save(Index(data), arg.systemId); break;
                case VelvilixServicesEventCode.StProductSearch: return Utf8(StructureSearch.Product.Search(Index(data), arg.systemId));
                case VelvilixServicesEventCode.StProductReset: StructureSearch.Product.Reset(Index(data), arg.systemId); break;
                case VelvilixServicesEventCode.StReactionSave: StructureSearch.ReactionSave(Index(data), arg.systemId); break;
                case VelvilixServicesEventCode.StReactionSearch: return Utf8(StructureSearch.ReactionSearch(Index(data), arg.systemId));
                case VelvilixServicesEventCode.StReactionReset: StructureSearch.ReactionReset(Index(data), arg.systemId); break;
                case VelvilixServicesEventCode.GetSDF: return StructureSearch.CreateSDF(Index(data), arg.systemId);
                case VelvilixServicesEventCode.PrintToPdf: return new PdfCreate().PrintToPdf(JsonHelper.Deserialize<Dictionary<string, string>>(data));
                case VelvilixServicesEventCode.KetcherLayout: return KetcherServices.Layout(JsonHelper.Deserialize<LayoutCommandData>(data));
                case VelvilixServicesEventCode.KetcherClear: return KetcherServices.Clear(JsonHelper.Deserialize<LayoutCommandData>(data));
                case VelvilixServicesEventCode.KetcherCalculate: return KetcherServices.Calculate(JsonHelper.Deserialize<CalculateCommandData>(data));
                case VelvilixServicesEventCode.KetcherConvert: return KetcherServices.Convert(JsonHelper.Deserialize<ConvertCommandData>(data));
                case VelvilixServicesEventCode.KetcherDearomatize: return KetcherServices.Dearomatize(JsonHelper.Deserialize<DearomatizeCommandData>(data));
                case VelvilixServicesEventCode.KetcherAromatize: return KetcherServices.Aromatize(JsonHelper.Deserialize<AromatizeCommandData>(data));
                case VelvilixServicesEventCode.KetcherCheck: return KetcherServices.Check(JsonHelper.Deserialize<CheckCommandData>(data));
                case VelvilixServicesEventCode.KetcherCalculateCip: return KetcherServices.CalculateCip(JsonHelper.Deserialize<CalculateCipCommandData>(data));
                // Recognize alone takes arg.file rather than the data text.
                case VelvilixServicesEventCode.KetcherRecognize: return KetcherServices.Recognize(arg.file);
                case VelvilixServicesEventCode.BuildSysIndex: return LuceneServices.BuildSysIndex(data);
                case VelvilixServicesEventCode.InsertSysIndex: return LuceneServices.InsertSysIndex(data);
                case VelvilixServicesEventCode.BulkSysIndex: return LuceneServices.BulkSysIndex(data);
                case VelvilixServicesEventCode.SearchSysIndex: return LuceneServices.SearchSysIndex(data);
                case VelvilixServicesEventCode.DeleteSysIndex: return LuceneServices.DeleteSysIndex(data);
                case VelvilixServicesEventCode.InsertSysLog: return LuceneServices.InsertSysLog(data);
                case VelvilixServicesEventCode.SearchSysLog: return LuceneServices.SearchSysLog(data);
                case VelvilixServicesEventCode.DeleteAllSysIndex: return LuceneServices.DeleteAllSysIndex(data);
                case VelvilixServicesEventCode.GetSysIndexCount: return LuceneServices.GetSysIndexCount(data);
                case VelvilixServicesEventCode.GetSysStatus: return LuceneServices.GetSysStatus(data);
                case VelvilixServicesEventCode.CountUserOperateRecord: return LuceneServices.CountUserOperateRecord(data);
                case VelvilixServicesEventCode.Upgrade:
                    var upgrade = new UpgradeManger(data);
                    // Without a newer version the request answers with an empty 200. With one,
                    // Excute is called inside this request, with ShowTip as its progress callback.
                    if (upgrade.HasNewVersion())
                        upgrade.Excute(ShowTip);
                    break;
                case VelvilixServicesEventCode.HardwareUID: return Utf8(new HardwareInfo().GetRegistNum());
                default: throw new NotSupportedException("不支持的请求：" + arg.code);
            }
            return new byte[0];
        }

        /// <summary>
        /// These helpers keep the structure cases short: Index parses the data as a StructureIndex,
        /// and Utf8 encodes a string result as UTF-8.
        /// </summary>
        static StructureIndex Index(string data) => JsonHelper.Deserialize<StructureIndex>(data);

        static byte[] Utf8(string text) => Encoding.UTF8.GetBytes(text);
    }
}
