/*
 * Sends requests to a local service over a named pipe, one request per call. Each public method
 * fills a request object and serializes it to JSON. PipeRunReturnBytes wraps that JSON in a
 * PipeStreamInputArg with the event code and system id, then returns the reply payload or throws
 * WarningException. PipeStreamInput frames every message as a 4-byte big-endian length followed by
 * the bytes: requests go out as UTF-16, and text replies are decoded as UTF-8. The client keeps
 * the system id, connection string and index paths from construction and writes them into each
 * request object, including objects the caller passed in. Each pipe call opens and closes its own
 * connection, so no connection state is kept between calls.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Pipes;
using System.Security.Principal;
using System.Text;
using cyvavo.utilities;

namespace cyvavo.soft.manager.models
{
    public class VelvilixServicesClient
    {
        /// <summary>
        /// Copied into every pipe request envelope and into each sys index, sys log and status
        /// request.
        /// </summary>
        int systemId;
        /// <summary>
        /// Set only by the constructors. These values are then copied into request objects rather
        /// than used locally.
        /// </summary>
        string _connectString;
        string _productPath;
        string _reactionPath;
        string _moleculePath;
        string _sysIndexPath;
        string _sysLogPath;
        string serverName;
        /// <summary>
        /// Leaves systemId at 0 and every path null, and connects to the pipe on the local machine,
        /// which "." denotes.
        /// </summary>
        public VelvilixServicesClient()
        {
            this.serverName = ".";
        }
        public VelvilixServicesClient(int _systemId, string _connectString, string _productPath, string _reactionPath, string _moleculePath, string _sysidnexPath, string _syslogPath)
        {
            this.serverName = ".";
            // The looked-up name replaces the "." default as the server passed to the pipe client.
            serverName = Laguage.Current.GetWords(35996);
            this.systemId = _systemId;
            this._connectString = _connectString;
            this._productPath = _productPath;
            this._reactionPath = _reactionPath;
            this._sysIndexPath = _sysidnexPath;
            this._sysLogPath = _syslogPath;
            this._moleculePath = _moleculePath;
            // Sends a request while the object is being constructed, so an unreachable service
            // makes this constructor throw WarningException after waiting up to 10 seconds.
            BuildSysIndex();
        }
        /// <summary>
        /// Leaves the reaction, molecule, sys index and sys log paths null and does not call
        /// BuildSysIndex. Reaction requests then build indexFilePath from null parts, which string
        /// concatenation treats as empty, and sys index and sys log requests carry a null
        /// IndexFile.
        /// </summary>
        public VelvilixServicesClient(int _systemId, string _connectString, string _productPath)
        {
            this.serverName = ".";
            serverName = Laguage.Current.GetWords(36026);
            this.systemId = _systemId;
            this._connectString = _connectString;
            this._productPath = _productPath;
        }
        /// <summary>
        /// Sends one JSON request and reads one framed reply. The reply starts with a 4-byte
        /// big-endian status, followed by the payload. Status 200 returns the payload. Any other
        /// status, or any exception, throws a WarningException with the reply's text or the
        /// exception's message, the exception kept as its inner exception.
        /// </summary>
        byte[] PipeRunReturnBytes(VelvilixServicesEventCode code, String str,byte[] file=null)
        {
            // Json.NET writes the file bytes as a base64 string inside the JSON, and it writes
            // null when no attachment is given.
            PipeStreamInputArg arg = new PipeStreamInputArg();
            arg.systemId = this.systemId;
            arg.data = str;
            arg.code = code;
            arg.file = file;
            // Starts as 500, so any exception raised before the status is parsed leaves it non-200
            // and ends in the throw below.
            var code2 = 500;
            string message = "";
            Exception error = null;
            // The impersonation level allows the service to act under the calling user's identity.
            NamedPipeClientStream pipeClient =
            new NamedPipeClientStream(Laguage.Current.GetWords(36058), this.serverName,
                PipeDirection.InOut, PipeOptions.None, TokenImpersonationLevel.Impersonation);
            try
            {
                // Waits at most 10000 ms for the service. A timeout is caught below, so it
                // surfaces as a WarningException with the timeout's message.
                pipeClient.Connect(10000);
                var ss = new PipeStreamInput(pipeClient);
                ss.WriteString(Newtonsoft.Json.JsonConvert.SerializeObject(arg));
                var ret = ss.ReadBytes();
                // Example: reply bytes 00 00 00 C8 give status 200. A reply shorter than 4 bytes
                // throws here, and that exception is caught below.
                code2 = ss.Bytes2Int(ret, 0);

                // A reply of exactly 4 bytes yields an empty payload, not null.
                byte[] msg = new byte[ret.Length-4];
                System.Buffer.BlockCopy(ret, 4, msg, 0, msg.Length);
                if (code2 == 200)
                {
                    // Returning from inside try still runs finally, so the pipe is closed on
                    // success as well.
                    return msg;
                }
                // For a non-200 status the payload is read as UTF-8 text and becomes the exception
                // message.
                message=Encoding.UTF8.GetString(msg);
            }
            catch (System.Exception ex)
            {
                message = ex.Message;
                error = ex;
            }
            finally
            {
                pipeClient.Close();
                pipeClient.Dispose();
            }
            // Every non-success code throws, so string callers never get null bytes to decode.
            if (code2 != 200)
                throw new WarningException(message, error);
            return null;
        }
        string PipeRunReturnString(VelvilixServicesEventCode code, String str)
        {
            // Requests leave as UTF-16 through WriteString, but the reply payload is decoded here
            // as UTF-8.
            var bytes = this.PipeRunReturnBytes(code, str, null);
            return Encoding.UTF8.GetString(bytes);
        }
        public String GetMolPropertys(string smiles)
        {
            // The SMILES text is sent as the raw data string, not wrapped in JSON.
            return PipeRunReturnString(VelvilixServicesEventCode.GetMolPropertys, smiles);
        }
        public String GetReactionPropertys(string smiles)
        {
            return PipeRunReturnString(VelvilixServicesEventCode.GetReactionPropertys, smiles);
        }
        public String GetMolFile(String smiles)
        {
            return PipeRunReturnString(VelvilixServicesEventCode.GetMolFile, smiles);
        }
        public byte[] GetImageBySmiles(string smiles, Int32 width)
        {
            KVMap kv = new KVMap();
            // The two keys come from the lookup table. The map is serialized into the data string,
            // so the request carries JSON nested inside the envelope's JSON. The payload bytes are
            // returned unchanged.
            kv.Add(Laguage.Current.GetWords(24332), smiles);
            kv.Add(Laguage.Current.GetWords(24348), width);
            return PipeRunReturnBytes(VelvilixServicesEventCode.GetImageBySmiles, Newtonsoft.Json.JsonConvert.SerializeObject(kv));
        }
        //PrintPdf
        public byte[] GetPDF(Dictionary<string, string> data)
        {
            // Each dictionary entry becomes a property of one JSON object sent as the data string.
            return PipeRunReturnBytes(VelvilixServicesEventCode.PrintToPdf, Newtonsoft.Json.JsonConvert.SerializeObject(data));
        }
        public byte[] GetSDF(ProductSDFConfig config)
        {
            var inp = new StructureIndex();
            inp.connectString = this._connectString;
            inp.indexFilePath = this._productPath;
            // The config is serialized with JsonHelper into a string field, and then the whole
            // object is serialized with Json.NET. The config therefore travels as JSON text inside
            // a JSON string.
            inp.data = JsonHelper.Serialize(config);
            return PipeRunReturnBytes(VelvilixServicesEventCode.GetSDF, Newtonsoft.Json.JsonConvert.SerializeObject(inp));
        }
        public void ProductSave(Int32 RID, String smiles)
        {
            StructureIndex inp = new StructureIndex();
            inp.productRID = RID;
            inp.smiles = smiles;
            inp.connectString = this._connectString;
            inp.indexFilePath = this._productPath;
            // The reply bytes are discarded. A failure surfaces only as the WarningException
            // thrown by PipeRunReturnBytes.
            PipeRunReturnBytes(VelvilixServicesEventCode.StProductSave, Newtonsoft.Json.JsonConvert.SerializeObject(inp));
        }
        public String ProductSearch(string smiles, string searchType, float similarMin)
        {
            // productRID keeps its default of 0. searchType and similarMin are passed through
            // without checks, and the reply text is returned as received.
            var inp = new StructureIndex();
            inp.smiles = smiles;
            inp.connectString = this._connectString;
            inp.indexFilePath = this._productPath;
            inp.searchType = searchType;
            inp.similarMin = similarMin;
            return PipeRunReturnString(VelvilixServicesEventCode.StProductSearch, Newtonsoft.Json.JsonConvert.SerializeObject(inp));
        }
        public void ProductReset()
        {
            // Only the connection string and product index path are set; every other member keeps
            // its default but is still serialized.
            StructureIndex inp = new StructureIndex();
            inp.connectString = this._connectString;
            inp.indexFilePath = this._productPath;
            PipeRunReturnBytes(VelvilixServicesEventCode.StProductReset, Newtonsoft.Json.JsonConvert.SerializeObject(inp));
        }
        public void ReactionSave(Int32 RID, String smiles)
        {
            StructureIndex inp = new StructureIndex();
            inp.productRID = RID;
            inp.smiles = smiles;
            inp.connectString = this._connectString;
            // The reaction index location is one string made of _reactionPath, a looked-up
            // separator and _moleculePath. Search and reset build it the same way, so all three
            // methods must stay in step or they will address different indexes.
            inp.indexFilePath = this._reactionPath + Laguage.Current.GetWords(36064) + _moleculePath;
            PipeRunReturnBytes(VelvilixServicesEventCode.StReactionSave, Newtonsoft.Json.JsonConvert.SerializeObject(inp));
        }

        public String ReactionSearch(string smiles, string searchType, float similarMin)
        {
            var inp = new StructureIndex();
            inp.smiles = smiles;
            inp.connectString = this._connectString;
            inp.indexFilePath = this._reactionPath + Laguage.Current.GetWords(36064) + _moleculePath;
            inp.searchType = searchType;
            inp.similarMin = similarMin;
            return PipeRunReturnString(VelvilixServicesEventCode.StReactionSearch, Newtonsoft.Json.JsonConvert.SerializeObject(inp));
        }
        public void ReactionReset()
        {
            StructureIndex inp = new StructureIndex();
            inp.connectString = this._connectString;
            inp.indexFilePath = this._reactionPath + Laguage.Current.GetWords(36064) + _moleculePath;
            PipeRunReturnBytes(VelvilixServicesEventCode.StReactionReset, Newtonsoft.Json.JsonConvert.SerializeObject(inp));
        }
        public void InsertSysIndex(EsSysIndexInfo info)
        {
            // Overwrites the caller's SystemId and IndexFile, so these changes remain visible on
            // the object after the call returns.
            info.SystemId = this.systemId;
            info.IndexFile = this._sysIndexPath;
            // The reply text is unused; only the exception on failure matters.
            var json = PipeRunReturnString(VelvilixServicesEventCode.InsertSysIndex, Newtonsoft.Json.JsonConvert.SerializeObject(info));
        }
        public void InsertSysLog(EsSysLogInfo info)
        {
            info.SystemId = this.systemId;
            info.IndexFile = this._sysLogPath;
            var json = PipeRunReturnString(VelvilixServicesEventCode.InsertSysLog, Newtonsoft.Json.JsonConvert.SerializeObject(info));
        }
        public void DeleteAllSysIndex()
        {
            // Only SystemId and IndexFile are set; the remaining fields go out at their defaults.
            EsSysIndexInfo info = new EsSysIndexInfo();
            info.SystemId = this.systemId;
            info.IndexFile = this._sysIndexPath;
            var json = PipeRunReturnString(VelvilixServicesEventCode.DeleteAllSysIndex, Newtonsoft.Json.JsonConvert.SerializeObject(info));
        }
        public void InsertSysIndex(List<EsSysIndexInfo> infos)
        {
            // A null list throws NullReferenceException here before any pipe is opened. An empty
            // list still sends a request whose data is "[]".
            foreach (var item in infos)
            {
                item.SystemId = this.systemId;
                item.IndexFile = this._sysIndexPath;
            }
            var json = PipeRunReturnString(VelvilixServicesEventCode.BulkSysIndex, Newtonsoft.Json.JsonConvert.SerializeObject(infos));
        }
        public void DeleteSysIndex(String tname, Int32 RID)
        {
            // Identifies the document by the same TName and DocRID pair that makes up
            // EsSysIndexInfo.UID.
            EsSysIndexInfo info = new EsSysIndexInfo();
            info.TName = tname;
            info.DocRID = RID;
            info.SystemId = this.systemId;
            info.IndexFile = this._sysIndexPath;
            var json = PipeRunReturnString(VelvilixServicesEventCode.DeleteSysIndex, Newtonsoft.Json.JsonConvert.SerializeObject(info));
        }
        public T SearchSysIndex<T>(EsSysIndexQuery query)
        {
            // The query object passed in is modified. The reply JSON is then parsed into whatever
            // T the caller names.
            query.SystemId = this.systemId;
            query.IndexFile = this._sysIndexPath;
            return JsonConvert.DeserializeObject<T>(PipeRunReturnString(VelvilixServicesEventCode.SearchSysIndex, Newtonsoft.Json.JsonConvert.SerializeObject(query)));
        }
        public T SearchSysLog<T>(EsSysLogQuery query)
        {
            query.SystemId = this.systemId;
            query.IndexFile = this._sysLogPath;
            return JsonConvert.DeserializeObject<T>(PipeRunReturnString(VelvilixServicesEventCode.SearchSysLog, Newtonsoft.Json.JsonConvert.SerializeObject(query)));
        }
        public void BuildSysIndex()
        {
            // Sends an empty data string. It is public and is also run by the seven-argument
            // constructor.
            PipeRunReturnString(VelvilixServicesEventCode.BuildSysIndex, "");
        }
        /// <summary>
        /// 获取索引总数
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public Int32 GetSysIndexCount(EsSysIndexQuery query = null)
        {
            String json;
            if (query == null)
                json = PipeRunReturnString(VelvilixServicesEventCode.GetSysIndexCount, "");
            else
                json = PipeRunReturnString(VelvilixServicesEventCode.GetSysIndexCount, Newtonsoft.Json.JsonConvert.SerializeObject(query));
            // Takes the count by string positions, not by JSON parsing. When the first marker is
            // present, the digits start 8 characters after the second marker's index and end at
            // the third marker's index. Example: second marker at 2 and third at 13 give start 10
            // and length 3, so characters 10 to 12 are passed to TH.GetInt32.
            if (json.IndexOf(Laguage.Current.GetWords(36070)) > -1)
            {
                var start = json.IndexOf(Laguage.Current.GetWords(8738)) + 8;
                var len = json.IndexOf(Laguage.Current.GetWords(23898)) - start;
                return TH.GetInt32(json.Substring(start, len));
            }
            // A reply without the first marker yields 0 rather than an error.
            return 0;
        }
        /// <summary>
        /// 获取索引状态
        /// </summary>
        /// <returns></returns>
        public LuceneStateResult GetSysStatus()
        {
            LuceneStateQuery query = new LuceneStateQuery();
            // Sends both the log and the index paths together with the system id.
            query.logIndexFile = this._sysLogPath;
            query.indexFile = this._sysIndexPath;
            query.systemId = this.systemId;
            var json = PipeRunReturnString(VelvilixServicesEventCode.GetSysStatus, Newtonsoft.Json.JsonConvert.SerializeObject(query));
            // This reply is parsed with JsonHelper, not JsonConvert.
            return JsonHelper.Deserialize<LuceneStateResult>(json);
        }
        /// <summary>
        /// 统计用户操作记录
        /// </summary>
        /// <param name="sdate"></param>
        /// <param name="edate"></param>
        /// <returns></returns>
        public List<LuceneUserOperateResult> CountUserOperateRecord(int sdate, int edate)
        {
            // A fresh query also sends its constructor defaults: pageSize 10 and OrderbyId
            // Int32.MaxValue. sdate and edate go out as given, and their format is not checked
            // here.
            EsSysLogQuery query = new EsSysLogQuery();
            query.SystemId = this.systemId;
            query.IndexFile = this._sysLogPath;
            query.sdate = sdate;
            query.edate = edate;
            var json = PipeRunReturnString(VelvilixServicesEventCode.CountUserOperateRecord, Newtonsoft.Json.JsonConvert.SerializeObject(query));
            return JsonConvert.DeserializeObject<List<LuceneUserOperateResult>>(json);
        }
        public void Upgrade(string path)
        {
            // The path is sent as the raw data string, and the reply bytes are discarded.
            PipeRunReturnBytes(VelvilixServicesEventCode.Upgrade, path);
        }
        /// <summary>
        /// 硬件串码
        /// </summary>
        /// <returns></returns>
        public String HardwareUID()
        {
            return PipeRunReturnString(VelvilixServicesEventCode.HardwareUID, "");
        }
        public KVMap KetcherConvert(String input)
        {
            // The input is sent raw, and the reply is parsed into a KVMap. This method uses
            // JsonHelper, while the other Ketcher methods use JsonConvert.
            return JsonHelper.Deserialize<KVMap>(PipeRunReturnString(VelvilixServicesEventCode.KetcherConvert, input));
        }

        public KVMap KetcherLayerOut(String input)
        {
            return JsonConvert.DeserializeObject<KVMap>(PipeRunReturnString(VelvilixServicesEventCode.KetcherLayout, input));
        }
        public KVMap KetcherCalculate(String input)
        {
            return JsonConvert.DeserializeObject<KVMap>(PipeRunReturnString(VelvilixServicesEventCode.KetcherCalculate, input));
        }
        public KVMap KetcherClean(String input)
        {
            return JsonConvert.DeserializeObject<KVMap>(PipeRunReturnString(VelvilixServicesEventCode.KetcherClear, input));
        }
        public KVMap KetcherCheck(String input)
        {
            return JsonConvert.DeserializeObject<KVMap>(PipeRunReturnString(VelvilixServicesEventCode.KetcherCheck, input));
        }
        public KVMap KetcherAromatize(String input)
        {
            return JsonConvert.DeserializeObject<KVMap>(PipeRunReturnString(VelvilixServicesEventCode.KetcherAromatize, input));
        }
        public KVMap KetcherDearomatize(String input)
        {
            return JsonConvert.DeserializeObject<KVMap>(PipeRunReturnString(VelvilixServicesEventCode.KetcherDearomatize, input));
        }
        public string[] KetcherRecognize(byte[] input)
        {
            // The data string is empty and the image travels in the file field as base64. The
            // reply is decoded as UTF-8 and parsed as a string array.
            return JsonHelper.Deserialize<string[]>(Encoding.UTF8.GetString(PipeRunReturnBytes(VelvilixServicesEventCode.KetcherRecognize, "", input)));
        }
    }
    /// <summary>
    /// Reads and writes length-prefixed frames on a stream it is given. It never closes that
    /// stream; the caller does.
    /// </summary>
    public class PipeStreamInput
    {
        private Stream ioStream;
        private UnicodeEncoding streamEncoding;

        /// <summary>
        /// Reads four bytes starting at offset as a big-endian integer. It reverses them into a
        /// temporary array, which BitConverter on a little-endian host reads back as, for example,
        /// 00 00 01 2C giving 300. It needs offset plus 4 to be within the array.
        /// </summary>
        public Int32 Bytes2Int(byte[] pbData, int offset = 0)
        {
            Byte[] array = new Byte[4];
            array[3] = pbData[0 + offset];
            array[2] = pbData[1 + offset];
            array[1] = pbData[2 + offset];
            array[0] = pbData[3 + offset];
            int num = (int)System.BitConverter.ToInt32(array, 0);
            return num;
        }
        /// <summary>
        /// Writes base-256 digits from the last byte backwards. Example: 300 gives 00 00 01 2C.
        /// Zero and negative values leave all four bytes zero. For non-negative values it is the
        /// reverse of Bytes2Int.
        /// </summary>
        public byte[] Int2Bytes(int value)
        {
            byte[] nbs = new byte[4];
            int v = value;
            var p = 3;
            while (v > 0 && p >= 0)
            {
                nbs[p] = (byte)((v) % 256);
                v /= 256;
                p -= 1;
            }
            return nbs;
        }
        public PipeStreamInput(Stream ioStream)
        {
            this.ioStream = ioStream;
            // UnicodeEncoding with default settings is UTF-16 little-endian, and GetBytes adds no
            // byte-order mark. The length header therefore counts only character bytes; for
            // example, "ab" is 4 bytes.
            this.streamEncoding = new UnicodeEncoding();
        }
        /// <summary>
        /// Reads a 4-byte big-endian length, then loops until that many bytes arrive. If the stream
        /// ends early, it throws EndOfStreamException.
        /// </summary>
        public byte[] ReadBytes()
        {
            byte[] buff = new byte[4];
            ioStream.Read(buff, 0, 4);
            var num = this.Bytes2Int(buff);
            // A zero length returns an empty array without reading further.
            byte[] inBuffer = new byte[num];
            int offset = 0;
            while (offset < num)
            {
                int read = ioStream.Read(inBuffer, offset, num - offset);
                if (read <= 0)
                    throw new EndOfStreamException();
                offset += read;
            }
            return inBuffer;
        }
        /// <summary>
        /// Returns the total bytes written, header included. Example: a three-character ASCII
        /// string gives 6 + 4 = 10.
        /// </summary>
        public int WriteString(string outString)
        {
            byte[] outBuffer = this.streamEncoding.GetBytes(outString);
            int len = outBuffer.Length;
            this.ioStream.Write(Int2Bytes(len), 0, 4);
            this.ioStream.Write(outBuffer, 0, len);
            this.ioStream.Flush();
            return outBuffer.Length + 4;
        }
        /// <summary>
        /// Uses the same framing as WriteString but writes raw bytes instead of encoded text.
        /// </summary>
        public int WriteBytes(byte[] datas)
        {            
            int len = datas.Length;
            this.ioStream.Write(Int2Bytes(len), 0, 4);
            this.ioStream.Write(datas, 0, len);
            this.ioStream.Flush();
            return datas.Length + 4;
        }
    }
    /// <summary>
    /// The envelope that PipeRunReturnBytes serializes for every request.
    /// </summary>
    public class PipeStreamInputArg
    {
        public VelvilixServicesEventCode code;
        public Int32 systemId;
        public String data;
        public byte[] file;
    }
    public class EsVelvilixStatus
    {
        public Int32 LogCount;
        public Int32 IndexCount;
        public decimal LogSize;
        public decimal IndexSize;
        public string LogHealth;
        public string IndexHealth;
    }
    /// <summary>
    /// Shared fields of documents written to the sys index and sys log. SystemId and IndexFile are
    /// overwritten by the client before sending.
    /// </summary>
    public class EsInfoBase
    {
        public Int32 HitsTotal;
        public String IndexFile;
        public Int32 SystemId;
        public Int32 OrderbyId;

        /// <summary>
        /// The base class returns the enum's default value and the subclasses override it. Json.NET
        /// writes this get-only property along with the fields.
        /// </summary>
        public virtual LuceneIndexType IndexType
        { get; }
    }
    public class EsSysIndexInfo : EsInfoBase
    {
        public String TName;
        public Int32 DocRID;
        public Int32 DocType;
        public Int32? DocMRID;
        public String DocNum;
        public String DocTitle;
        public String UserId;
        public String ExecUserId;
        public String SearchText;
        public Int32 OrderDate;

        public Boolean IsBussiness;

        public Int32 RefDocType;
        public Int32? RefDocRID;
        public String RefDocNum;
        public Int32? RefDocDetailRID;

        public String OpId;
        public String OpName;
        public Int32 OpDate;
        public String ChId;
        public String ChName;
        public Int32 ChDate;

        public String DocStatus;
        public String DocStatusCH;
        public Int32 Branch;

        public Int32 IsClose;
        public Int32 DocCount;
        
        public override LuceneIndexType IndexType
        {
            get
            {
                return LuceneIndexType.SysIndex;
            }
        }
        /// <summary>
        /// Computed on each read and not stored. Example: TName "X" and DocRID 7 give "X", the
        /// looked-up separator, then "7".
        /// </summary>
        public String UID
        {
            get
            {
                return TName + Laguage.Current.GetWords(36082) + DocRID;
            }
        }
    }
    /// <summary>
    /// One log entry. InsertSysLog sets its SystemId and IndexFile.
    /// </summary>
    public class EsSysLogInfo : EsInfoBase
    {
        public String TName;
        public Int32 OpDate;
        public Int32 DocRID;
        public Int32 DocType;
        public Int32 FunId;
        public String UserId;
        public String UserName;
        public String FunName;
        public String BussName;
        public Int32 Branch;
        
        public override LuceneIndexType IndexType
        {
            get
            {
                return LuceneIndexType.SysLog;
            }
        }
    }
    /// <summary>
    /// A single request shape for the product, reaction and SDF calls. Members a call does not set
    /// keep their defaults and still appear in the JSON.
    /// </summary>
    public class StructureIndex
    {
        public Int32 productRID;
        public String smiles;
        public String indexFilePath;
        public String connectString;
        public string searchType;
        public float similarMin;
        public string data;
    }
    /// <summary>
    /// GetSDF serializes this into StructureIndex.data.
    /// </summary>
    public class ProductSDFConfig
    {
        public string name;
        public Dictionary<string, string> mapping;
        public int[] rids;
    }
    public class JaltetoUpgrade
    {
        readonly public String ServerHost;
        public String GetLastVersion(String version, Int32 productType)
        {
            try
            {
                HttpHelper http = new HttpHelper(null, 60, null);
                // Fills a looked-up format template with ServerHost, productType and version, in
                // that order, and returns the response text.
                return http.Get(String.Format(Laguage.Current.GetWords(36088), ServerHost, productType, version));
            }
            catch
            {
                // Any failure returns a looked-up fallback string instead of throwing, so callers
                // cannot detect an error through an exception.
                return Laguage.Current.GetWords(36166);
            }
        }
        public JaltetoUpgrade()
        {
            // ServerHost is readonly and is assigned only here.
            this.ServerHost = Laguage.Current.GetWords(36182);
        }
    }
    public class EsQueryBase
    {
        public string IndexFile;
        public int SystemId;
        int _pageSize;
        int _OrderbyId;
        public int pageSize {
            get { return _pageSize; }
            set { _pageSize = value; }
        }
        public int OrderbyId
        {
            get { return _OrderbyId; }
            set { _OrderbyId = value; }
        }
        public EsQueryBase()
        {
            // Defaults sent with every query unless changed: 10 per page and an OrderbyId of
            // Int32.MaxValue.
            this._pageSize = 10;
            this._OrderbyId = Int32.MaxValue;
        }
        public virtual LuceneIndexType IndexType
        {
            // default(LuceneIndexType) is the enum's zero value. The subclasses override this.
            get { return default(LuceneIndexType); }
        }
    }
    public class EsSysIndexQuery : EsQueryBase
    {
        public string keyword { set;get;}
        public List<KeyValuePair<Int32, Int32>> docTypes { set;get;}
        public String[] ids { set;get;}
        public List<String> uids { set;get;}
        public Int32 docType { set;get;}
        public Int32 branch { set;get;}
        public EsSysIndexQuery()
        {
            // Both lists start empty, so they serialize as [] rather than null. keyword and ids
            // stay null.
            this.docTypes = new List<KeyValuePair<int, int>>();
            this.uids = new List<string>();
        }
        public override LuceneIndexType IndexType
        {
            get
            {
                return LuceneIndexType.SysIndex;
            }
        }
    }
    public class EsSysLogQuery : EsQueryBase
    {
        /// <summary>
        /// keyword is a field while the other members are properties; Json.NET writes both.
        /// </summary>
        public String keyword;
        public Int32[] funId { set;get;}
        public String userId { set;get;}
        public String bussName { set;get;}
        public String userName { set;get;}
        public Int32 sdate { set;get;}
        public Int32 edate { set;get;}
        public override LuceneIndexType IndexType
        {
            get
            {
                return LuceneIndexType.SysLog;
            }
        }
    }
    public class LuceneHitsResult<T>
    {
        public int total;
        public List<T> list;
        public LuceneHitsResult()
        {
            // A newly created result has an empty list, not a null one.
            this.list = new List<T>();
        }
    }
    public class LuceneQuery
    {
        public string field;
        public string value;
        public QueryType type;
        public bool isLike;
        public LuceneQuery()
        {
        }
        public LuceneQuery(string field, string value, QueryType type, bool isLike)
        {
            this.field = field;
            this.value = value;
            this.type = type;
            this.isLike = isLike;
        }
    }
    public class LuceneFilter
    {
        public FilterType type;
        public string field;
        public Object max;
        public Object min;
        public LuceneFilter()
        {
        }
        /// <summary>
        /// min and max default to null, so a filter can be built with either bound left unset.
        /// </summary>
        public LuceneFilter(FilterType type, string field, Object min = null, Object max = null)
        {
            this.field = field;
            this.min = min;
            this.max = max;
            this.type = type;
        }
    }
    /// <summary>
    /// Request shape for GetSysStatus, which fills all three members.
    /// </summary>
    public class LuceneStateQuery
    {
        public string logIndexFile;
        public string indexFile;
        public int systemId;
    }
    /// <summary>
    /// Shape into which GetSysStatus parses the reply.
    /// </summary>
    public class LuceneStateResult
    {
        public int logCount;
        public int indexCount;
        public decimal logSize;
        public decimal indexSize;
    }
    /// <summary>
    /// Element type of the list returned by CountUserOperateRecord.
    /// </summary>
    public class LuceneUserOperateResult
    {
        public string userId;
        public string userName;
        public int viewCount;
        public int alterCount;
    }
}
