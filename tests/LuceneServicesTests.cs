/*
 * Sends sys log and sys index requests through Main.Respond and splits each reply into a 4-byte
 * status and a UTF-8 body. Each test instance works in its own temp folder with a log and an index
 * subfolder, and Dispose removes the folder. InsertLogs writes four log records through
 * InsertSysLog, three of them for system 1. The search, paging, status and count tests read these
 * back filtered by SystemId, and one test checks that sys index writes answer 500.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using cyvavo.soft.manager;
using cyvavo.soft.manager.models;
using cyvavo.utilities;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// The sys index and log requests through Main's dispatch. Writing the sys index needs
/// EsSysIndexInfo.UID, a hidden string, so search, paging and counts are shown on the log index.
/// </summary>
public class LuceneServicesTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets a fresh folder and indexes
    /// never mix.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "lucene_" + Guid.NewGuid().ToString("N"));
    string Log => Path.Combine(dir, "log");
    string Idx => Path.Combine(dir, "index");

    public void Dispose()
    {
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    static (int status, string body) Call(VelvilixServicesEventCode code, object data)
    {
        // A string is sent as the data unchanged and anything else is JSON-serialized, so "" stays
        // an empty string.
        var payload = Main.Respond(new PipeStreamInputArg { code = code, systemId = 1, data = data as string ?? JsonHelper.Serialize(data) });
        // Helper.Bytes2Int reads the status from the first four bytes; the remaining bytes are the
        // body.
        return (Helper.Bytes2Int(payload, 0), Encoding.UTF8.GetString(payload, 4, payload.Length - 4));
    }

    static JObject Ok(VelvilixServicesEventCode code, object data)
    {
        var (status, body) = Call(code, data);
        Assert.Equal(200, status);
        return JObject.Parse(body);
    }

    void InsertLogs()
    {
        // Three records for system 1 from two users, and one for system 2 that every system-1
        // query must leave out. OrderbyId is never set here, yet the searches return 1 to 3, so
        // the index numbers system 1's records in insert order.
        var logs = new[] {
            new EsSysLogInfo { SystemId = 1, UserId = "u1", UserName = "张三", FunName = "采购订单", BussName = "采购", OpDate = 20240101, DocRID = 5 },
            new EsSysLogInfo { SystemId = 1, UserId = "u1", UserName = "张三", FunName = "销售订单", BussName = "销售", OpDate = 20240102 },
            new EsSysLogInfo { SystemId = 1, UserId = "u2", UserName = "李四", FunName = "采购入库", BussName = "采购", OpDate = 20240103, DocRID = 7 },
            new EsSysLogInfo { SystemId = 2, UserId = "u3", UserName = "王五", FunName = "采购订单", BussName = "采购", OpDate = 20240102 } };
        foreach (var log in logs)
        {
            // Each record names its index folder, and a successful insert answers 200 with an
            // empty body.
            log.IndexFile = Log;
            Assert.Equal((200, ""), Call(VelvilixServicesEventCode.InsertSysLog, log));
        }
    }

    /// <summary>
    /// Takes each returned record's OrderbyId in the order of the reply.
    /// </summary>
    static int[] Ids(JObject r) => r["list"].ToObject<List<EsSysLogInfo>>().ConvertAll(l => l.OrderbyId).ToArray();

    [Fact]
    public void SysIndexWritesStopAtTheHiddenUid()
    {
        // The same document goes through insert, bulk and delete. Each answers 500 with the text
        // asserted below, and no index folder is created.
        var doc = new Dictionary<string, object> { { "TName", "Orders" }, { "DocRID", 1 }, { "DocTitle", "采购订单" }, { "SystemId", 1 }, { "IndexFile", Idx } };
        foreach (var (code, data) in new[] { (VelvilixServicesEventCode.InsertSysIndex, (object)doc), (VelvilixServicesEventCode.BulkSysIndex, new[] { doc }), (VelvilixServicesEventCode.DeleteSysIndex, doc) })
        {
            var (status, body) = Call(code, data);
            Assert.Equal(500, status);
            Assert.Contains("hidden string 36082", body);
        }
        Assert.False(Directory.Exists(Idx));
    }

    [Fact]
    public void SearchSysLogByKeywordAndDates()
    {
        InsertLogs();
        // The keyword matches records 1 and 3 of system 1 and not the system-2 record. Rows come
        // highest id first, and each row's HitsTotal repeats the total.
        var r = Ok(VelvilixServicesEventCode.SearchSysLog, new EsSysLogQuery { SystemId = 1, IndexFile = Log, keyword = "采购" });
        Assert.Equal(2, (int)r["total"]);
        Assert.Equal(new[] { 3, 1 }, Ids(r));
        Assert.Equal(2, (int)r["list"][0]["HitsTotal"]);
        // Both date bounds are inclusive: 20240102 to 20240103 keeps records 2 and 3.
        r = Ok(VelvilixServicesEventCode.SearchSysLog, new EsSysLogQuery { SystemId = 1, IndexFile = Log, sdate = 20240102, edate = 20240103 });
        Assert.Equal(new[] { 3, 2 }, Ids(r));
    }

    [Fact]
    public void SearchSysLogPagesBelowOrderbyId()
    {
        InsertLogs();
        // pageSize 2 gives the two highest ids, while total still counts all three.
        var r = Ok(VelvilixServicesEventCode.SearchSysLog, new EsSysLogQuery { SystemId = 1, IndexFile = Log, pageSize = 2 });
        Assert.Equal(3, (int)r["total"]);
        Assert.Equal(new[] { 3, 2 }, Ids(r));
        // OrderbyId 2 asks for records below id 2, which gives the next page, record 1; total is
        // unchanged.
        r = Ok(VelvilixServicesEventCode.SearchSysLog, new EsSysLogQuery { SystemId = 1, IndexFile = Log, pageSize = 2, OrderbyId = 2 });
        Assert.Equal(3, (int)r["total"]);
        Assert.Equal(new[] { 1 }, Ids(r));
    }

    [Fact]
    public void StatusCountsTheSystemsDocuments()
    {
        InsertLogs();
        // Clearing system 1's sys index first makes indexCount 0 whatever the folder held.
        // logCount counts only system 1's three logs, and logSize is only checked to be above
        // zero.
        Assert.Equal((200, ""), Call(VelvilixServicesEventCode.DeleteAllSysIndex, new Dictionary<string, object> { { "SystemId", 1 }, { "IndexFile", Idx } }));
        var r = Ok(VelvilixServicesEventCode.GetSysStatus, new LuceneStateQuery { systemId = 1, indexFile = Idx, logIndexFile = Log }).ToObject<LuceneStateResult>();
        Assert.Equal(3, r.logCount);
        Assert.Equal(0, r.indexCount);
        Assert.True(r.logSize > 0);
    }

    [Fact]
    public void CountUserOperateRecordSplitsViewsAndAlterations()
    {
        InsertLogs();
        // Over the three days, u1 has one view and one alteration and u2 has one alteration. In
        // this data only the records carrying a DocRID count as alterations.
        var (status, body) = Call(VelvilixServicesEventCode.CountUserOperateRecord, new EsSysLogQuery { SystemId = 1, IndexFile = Log, sdate = 20240101, edate = 20240103 });
        Assert.Equal(200, status);
        var r = JsonHelper.Deserialize<List<LuceneUserOperateResult>>(body);
        Assert.Equal(new[] { "u1:张三:1:1", "u2:李四:0:1" }, r.ConvertAll(u => $"{u.userId}:{u.userName}:{u.viewCount}:{u.alterCount}"));
    }

    [Fact]
    public void EmptyIndexAnswersNothing()
    {
        // Folders that were never written answer an exact empty total and list instead of an
        // error. GetSysIndexCount also answers 0, both for empty data and for an unwritten folder.
        Assert.Equal("{\"total\":0,\"list\":[]}", Call(VelvilixServicesEventCode.SearchSysIndex, new EsSysIndexQuery { SystemId = 1, IndexFile = Idx, keyword = "采购" }).body);
        Assert.Equal("{\"total\":0,\"list\":[]}", Call(VelvilixServicesEventCode.SearchSysLog, new EsSysLogQuery { SystemId = 1, IndexFile = Log }).body);
        Assert.Equal(0, (int)Ok(VelvilixServicesEventCode.GetSysIndexCount, "")["total"]);
        Assert.Equal(0, (int)Ok(VelvilixServicesEventCode.GetSysIndexCount, new EsSysIndexQuery { SystemId = 1, IndexFile = Idx })["total"]);
    }
}
