using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using cyvavo.soft.manager.models;
using cyvavo.utilities;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Codecs;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Util;
namespace cyvavo.soft.manager
{
    /// <summary>
    /// Answers the system index and log requests (codes 120-130) with Lucene.Net, in the folder
    /// the request's IndexFile names. Documents keep their SystemId and every query is filtered by
    /// it. Each stored document gets its folder's next OrderbyId (the last is kept in the commit
    /// data); newest first is OrderbyId descending. The object is stored as JSON and is the hit.
    /// </summary>
    public static class LuceneServices
    {
        const LuceneVersion Version = LuceneVersion.LUCENE_48;
        static readonly StandardAnalyzer Analyzer = new StandardAnalyzer(Version);
        static readonly object WriteLock = new object();
        static readonly byte[] None = new byte[0];
        static readonly string[] IndexText = { "DocNum", "DocTitle", "SearchText" };
        static readonly string[] LogText = { "FunName", "BussName", "UserName" };

        /// <summary>
        /// The request names no folder; an index is made by its first write. Loading the default
        /// codec checks the engine.
        /// </summary>
        public static byte[] BuildSysIndex(string data)
        {
            var codec = Codec.Default;
            return None;
        }
        public static byte[] InsertSysIndex(string data) => SaveIndex(new List<EsSysIndexInfo> { JsonHelper.Deserialize<EsSysIndexInfo>(data) });
        public static byte[] BulkSysIndex(string data) => SaveIndex(JsonHelper.Deserialize<List<EsSysIndexInfo>>(data));
        /// <summary>
        /// All UIDs are taken before the index opens, so a key that cannot be made leaves it
        /// untouched. A document with the same SystemId and UID is replaced.
        /// </summary>
        static byte[] SaveIndex(List<EsSysIndexInfo> infos)
        {
            var uids = infos.Select(i => i.UID).ToList();
            if (infos.Count == 0) return None;
            return Write(infos[0].IndexFile, (w, next) =>
            {
                for (int i = 0; i < infos.Count; i++)
                {
                    var x = infos[i];
                    x.OrderbyId = next();
                    w.DeleteDocuments(Key(x.SystemId, uids[i]));
                    w.AddDocument(Doc(x, IndexText, new[] { x.DocNum, x.DocTitle, x.SearchText },
                        new StringField("UID", uids[i], Field.Store.NO), Num("DocType", x.DocType), Num("DocRID", x.DocRID), Num("Branch", x.Branch)));
                }
            });
        }
        public static byte[] DeleteSysIndex(string data)
        {
            var info = JsonHelper.Deserialize<EsSysIndexInfo>(data);
            var key = Key(info.SystemId, info.UID);
            return Write(info.IndexFile, (w, next) => w.DeleteDocuments(key));
        }
        public static byte[] DeleteAllSysIndex(string data)
        {
            var info = JsonHelper.Deserialize<EsSysIndexInfo>(data);
            return Write(info.IndexFile, (w, next) => w.DeleteDocuments(Sys(info.SystemId)));
        }
        public static byte[] InsertSysLog(string data)
        {
            var x = JsonHelper.Deserialize<EsSysLogInfo>(data);
            return Write(x.IndexFile, (w, next) =>
            {
                x.OrderbyId = next();
                w.AddDocument(Doc(x, LogText, new[] { x.FunName, x.BussName, x.UserName },
                    new StringField("UserId", x.UserId ?? "", Field.Store.NO), Num("OpDate", x.OpDate), Num("FunId", x.FunId)));
            });
        }
        public static byte[] SearchSysIndex(string data)
        {
            var q = JsonHelper.Deserialize<EsSysIndexQuery>(data);
            return Hits<EsSysIndexInfo>(q, IndexQuery(q));
        }
        public static byte[] SearchSysLog(string data)
        {
            var q = JsonHelper.Deserialize<EsSysLogQuery>(data);
            return Hits<EsSysLogInfo>(q, LogQuery(q));
        }
        /// <summary>
        /// Without a query the request names no folder and no system, so the count is 0. With a
        /// query it is the number of the query's hits.
        /// </summary>
        public static byte[] GetSysIndexCount(string data)
        {
            var q = String.IsNullOrEmpty(data) ? null : JsonHelper.Deserialize<EsSysIndexQuery>(data);
            var r = new LuceneHitsResult<EsSysIndexInfo>();
            if (q != null) r.total = Count(q.IndexFile, IndexQuery(q));
            return Json(r);
        }
        /// <summary>Counts are the system's documents, sizes the bytes of each folder's files.</summary>
        public static byte[] GetSysStatus(string data)
        {
            var q = JsonHelper.Deserialize<LuceneStateQuery>(data);
            var sys = Sys(q.systemId);
            return Json(new LuceneStateResult { indexCount = Count(q.indexFile, sys), indexSize = Size(q.indexFile), logCount = Count(q.logIndexFile, sys), logSize = Size(q.logIndexFile) });
        }
        /// <summary>Log entries that name a document (DocRID above 0) are alterations, the rest views.</summary>
        public static byte[] CountUserOperateRecord(string data)
        {
            var q = JsonHelper.Deserialize<EsSysLogQuery>(data);
            var logs = Read(q.IndexFile, new List<EsSysLogInfo>(), s => s.Search(LogQuery(q), Math.Max(1, s.IndexReader.MaxDoc)).ScoreDocs
                .Select(d => Stored<EsSysLogInfo>(s, d)).ToList());
            return Json(logs.GroupBy(l => l.UserId).OrderBy(g => g.Key).Select(g => new LuceneUserOperateResult
            { userId = g.Key, userName = g.First().UserName, viewCount = g.Count(l => l.DocRID <= 0), alterCount = g.Count(l => l.DocRID > 0) }).ToList());
        }
        /// <summary>
        /// docTypes pairs are DocType ranges (Key to Value), ids are DocRIDs; a list matches if any
        /// of its items does.
        /// </summary>
        static BooleanQuery IndexQuery(EsSysIndexQuery q)
        {
            var b = new BooleanQuery { { Sys(q.SystemId), Occur.MUST } };
            Text(b, IndexText, q.keyword);
            Any(b, q.docTypes?.Select(p => Range("DocType", p.Key, p.Value)));
            Any(b, q.ids?.Select(id => Range("DocRID", Int32.Parse(id), Int32.Parse(id))));
            Any(b, q.uids?.Select(u => new TermQuery(new Term("UID", u))));
            if (q.docType > 0) b.Add(Range("DocType", q.docType, q.docType), Occur.MUST);
            if (q.branch > 0) b.Add(Range("Branch", q.branch, q.branch), Occur.MUST);
            return b;
        }
        static BooleanQuery LogQuery(EsSysLogQuery q)
        {
            var b = new BooleanQuery { { Sys(q.SystemId), Occur.MUST } };
            Text(b, LogText, q.keyword);
            Text(b, new[] { "BussName" }, q.bussName);
            Text(b, new[] { "UserName" }, q.userName);
            Any(b, q.funId?.Select(f => Range("FunId", f, f)));
            if (!String.IsNullOrEmpty(q.userId)) b.Add(new TermQuery(new Term("UserId", q.userId)), Occur.MUST);
            if (q.sdate > 0 || q.edate > 0)
                b.Add(NumericRangeQuery.NewInt32Range("OpDate", q.sdate > 0 ? q.sdate : (int?)null, q.edate > 0 ? q.edate : (int?)null, true, true), Occur.MUST);
            return b;
        }
        /// <summary>
        /// total counts the whole query; the page is the pageSize newest hits with an OrderbyId
        /// below the query's.
        /// </summary>
        static byte[] Hits<T>(EsQueryBase page, Query q) where T : EsInfoBase
        {
            var r = new LuceneHitsResult<T>();
            return Json(Read(page.IndexFile, r, s =>
            {
                r.total = s.Search(q, 1).TotalHits;
                if (page.pageSize <= 0) return r;
                var b = new BooleanQuery { { q, Occur.MUST }, { NumericRangeQuery.NewInt32Range("OrderbyId", null, page.OrderbyId, true, false), Occur.MUST } };
                foreach (var d in s.Search(b, null, page.pageSize, new Sort(new SortField("OrderbyId", SortFieldType.INT32, true))).ScoreDocs)
                {
                    var hit = Stored<T>(s, d);
                    hit.HitsTotal = r.total;
                    r.list.Add(hit);
                }
                return r;
            }));
        }
        static Document Doc(EsInfoBase info, string[] names, string[] texts, params Field[] fields)
        {
            var doc = new Document
            {
                new StringField("SystemId", info.SystemId.ToString(), Field.Store.NO),
                new Int32Field("OrderbyId", info.OrderbyId, Field.Store.NO),
                new NumericDocValuesField("OrderbyId", info.OrderbyId),
                new StoredField("Json", JsonHelper.Serialize(info))
            };
            for (int i = 0; i < names.Length; i++) doc.Add(new TextField(names[i], texts[i] ?? "", Field.Store.NO));
            foreach (var f in fields) doc.Add(f);
            return doc;
        }
        static T Stored<T>(IndexSearcher s, ScoreDoc d) => JsonHelper.Deserialize<T>(s.Doc(d.Doc).Get("Json"));
        static int Count(string path, Query q) => Read(path, 0, s => s.Search(q, 1).TotalHits);
        static Field Num(string name, int value) => new Int32Field(name, value, Field.Store.NO);
        static Query Range(string name, int min, int max) => NumericRangeQuery.NewInt32Range(name, min, max, true, true);
        static Query Sys(int systemId) => new TermQuery(new Term("SystemId", systemId.ToString()));
        static Query Key(int systemId, string uid) => new BooleanQuery { { Sys(systemId), Occur.MUST }, { new TermQuery(new Term("UID", uid)), Occur.MUST } };
        static void Any(BooleanQuery b, IEnumerable<Query> items)
        {
            var any = new BooleanQuery();
            foreach (var q in items ?? Enumerable.Empty<Query>()) any.Add(q, Occur.SHOULD);
            if (any.Clauses.Count > 0) b.Add(any, Occur.MUST);
        }
        /// <summary>
        /// Every word of the text must be in one of the fields; a run of Chinese is a phrase.
        /// </summary>
        static void Text(BooleanQuery b, string[] fields, string text)
        {
            if (String.IsNullOrWhiteSpace(text)) return;
            var parser = new MultiFieldQueryParser(Version, fields, Analyzer) { DefaultOperator = Operator.AND, AutoGeneratePhraseQueries = true };
            b.Add(parser.Parse(QueryParserBase.Escape(text)), Occur.MUST);
        }
        /// <summary>
        /// One write at a time, given the folder's next OrderbyIds; commits the last id given.
        /// </summary>
        static byte[] Write(string path, Action<IndexWriter, Func<int>> write)
        {
            if (String.IsNullOrEmpty(path)) throw new ArgumentException("IndexFile is empty.");
            lock (WriteLock)
                using (var dir = FSDirectory.Open(path))
                using (var w = new IndexWriter(dir, new IndexWriterConfig(Version, Analyzer)))
                {
                    w.CommitData.TryGetValue("OrderbyId", out var s);
                    var last = s == null ? 0 : Int32.Parse(s);
                    write(w, () => ++last);
                    w.SetCommitData(new Dictionary<string, string> { { "OrderbyId", last.ToString() } });
                    w.Commit();
                }
            return None;
        }
        /// <summary>A missing folder or one without an index answers empty.</summary>
        static R Read<R>(string path, R empty, Func<IndexSearcher, R> search)
        {
            if (!Exists(path)) return empty;
            using (var dir = FSDirectory.Open(path))
            {
                if (!DirectoryReader.IndexExists(dir)) return empty;
                using (var reader = DirectoryReader.Open(dir)) return search(new IndexSearcher(reader));
            }
        }
        static decimal Size(string path) => Exists(path) ? new DirectoryInfo(path).GetFiles().Sum(f => f.Length) : 0;
        static bool Exists(string path) => !String.IsNullOrEmpty(path) && System.IO.Directory.Exists(path);
        static byte[] Json(object o) => Encoding.UTF8.GetBytes(JsonHelper.Serialize(o));
    }
}
