/*
 * Stores and queries system index entries and operation logs in per-folder Lucene indexes, with
 * each request arriving as JSON. Writes go through Write, which serializes them process-wide,
 * opens the folder's IndexWriter, gives the callback a counter for fresh OrderbyIds and commits.
 * Reads go through Read, which answers a supplied empty value when no index exists. Doc gives
 * every document the same common fields, and IndexQuery and LogQuery turn request filters into one
 * BooleanQuery of required clauses for Hits and Count. Replies are UTF-8 JSON or an empty body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using cyvavo.soft.manager.models;
using cyvavo.utilities;
using Lucene.Net.Analysis.Standard;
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
        /// <summary>
        /// Shared by the analyzer, the writer config and the query parser, so indexing and
        /// searching treat text the same way.
        /// </summary>
        private const LuceneVersion Version = LuceneVersion.LUCENE_48;

        /// <summary>
        /// StandardAnalyzer splits Chinese text into single characters, which is why Text turns
        /// such a run into a phrase query.
        /// </summary>
        private static readonly StandardAnalyzer Analyzer = new StandardAnalyzer(Version);

        /// <summary>
        /// One lock covers all folders, so writes to different folders also wait for each other. An
        /// open IndexWriter holds its folder's write lock, so two writers on one folder at the same
        /// time would fail.
        /// </summary>
        private static readonly object WriteLock = new object();

        private static readonly byte[] None = new byte[0];

        /// <summary>
        /// Paired by position with the texts arrays built in SaveIndex and InsertSysLog; Doc
        /// indexes these fields as analyzed text, and Text searches across them.
        /// </summary>
        private static readonly string[] IndexText = { "DocNum", "DocTitle", "SearchText" };

        private static readonly string[] LogText = { "FunName", "BussName", "UserName" };

        /// <summary>
        /// The request names no folder; an index is made by its first write.
        /// </summary>
        public static byte[] BuildSysIndex(string data)
        {
            return None;
        }

        public static byte[] InsertSysIndex(string data)
        {
            return SaveIndex(new List<EsSysIndexInfo> { JsonHelper.Deserialize<EsSysIndexInfo>(data) });
        }

        public static byte[] BulkSysIndex(string data)
        {
            return SaveIndex(JsonHelper.Deserialize<List<EsSysIndexInfo>>(data));
        }

        /// <summary>
        /// All UIDs are taken before the index opens, so a key that cannot be made leaves it
        /// untouched. A document with the same SystemId and UID is replaced.
        /// </summary>
        private static byte[] SaveIndex(List<EsSysIndexInfo> infos)
        {
            // uids[i] pairs with infos[i]; an empty list returns before any folder is opened.
            var uids = infos.Select(info => info.UID).ToList();
            if (infos.Count == 0)
            {
                return None;
            }
            // The whole batch goes to infos[0].IndexFile; the IndexFile of later items is not
            // read. The items share one commit and take ids in list order: with a saved last id of
            // 10, three items get 11, 12 and 13, and 13 is committed.
            return Write(infos[0].IndexFile, (writer, next) =>
            {
                for (int i = 0; i < infos.Count; i++)
                {
                    var info = infos[i];
                    info.OrderbyId = next();
                    // A delete reaches only documents added before it, so the document added next
                    // survives. A replaced entry takes a new, higher OrderbyId and moves to the
                    // top of newest-first results.
                    writer.DeleteDocuments(Key(info.SystemId, uids[i]));
                    var texts = new[] { info.DocNum, info.DocTitle, info.SearchText };
                    // UID is one untokenized term, so Key and the uids filter match it exactly. It
                    // is not stored; the hit comes back from the Json field.
                    var uid = new StringField("UID", uids[i], Field.Store.NO);
                    writer.AddDocument(Doc(info, IndexText, texts, uid, Num("DocType", info.DocType), Num("DocRID", info.DocRID), Num("Branch", info.Branch)));
                }
            });
        }

        public static byte[] DeleteSysIndex(string data)
        {
            var info = JsonHelper.Deserialize<EsSysIndexInfo>(data);
            var key = Key(info.SystemId, info.UID);
            // Even a delete goes through Write, so it rewrites the commit data with the unchanged
            // last id. Because the writer uses the default create-or-append mode, a folder with no
            // index gets an empty one.
            return Write(info.IndexFile, (writer, next) => writer.DeleteDocuments(key));
        }

        public static byte[] DeleteAllSysIndex(string data)
        {
            var info = JsonHelper.Deserialize<EsSysIndexInfo>(data);
            // Removes every document of this system; documents of other systems in the same folder
            // are kept.
            return Write(info.IndexFile, (writer, next) => writer.DeleteDocuments(Sys(info.SystemId)));
        }

        public static byte[] InsertSysLog(string data)
        {
            var info = JsonHelper.Deserialize<EsSysLogInfo>(data);
            return Write(info.IndexFile, (writer, next) =>
            {
                // Logs are only ever added, so each call adds a new document with the next id.
                info.OrderbyId = next();
                var texts = new[] { info.FunName, info.BussName, info.UserName };
                // A null UserId is indexed as an empty term, which the userId filter never asks
                // for because LogQuery skips an empty value.
                var userId = new StringField("UserId", info.UserId ?? "", Field.Store.NO);
                writer.AddDocument(Doc(info, LogText, texts, userId, Num("OpDate", info.OpDate), Num("FunId", info.FunId)));
            });
        }

        public static byte[] SearchSysIndex(string data)
        {
            var query = JsonHelper.Deserialize<EsSysIndexQuery>(data);
            return Hits<EsSysIndexInfo>(query, IndexQuery(query));
        }

        public static byte[] SearchSysLog(string data)
        {
            var query = JsonHelper.Deserialize<EsSysLogQuery>(data);
            return Hits<EsSysLogInfo>(query, LogQuery(query));
        }

        /// <summary>
        /// Without a query the request names no folder and no system, so the count is 0. With a
        /// query it is the number of the query's hits.
        /// </summary>
        public static byte[] GetSysIndexCount(string data)
        {
            var query = String.IsNullOrEmpty(data) ? null : JsonHelper.Deserialize<EsSysIndexQuery>(data);
            var result = new LuceneHitsResult<EsSysIndexInfo>();
            if (query != null)
            {
                result.total = Count(query.IndexFile, IndexQuery(query));
            }
            return Json(result);
        }

        /// <summary>
        /// Counts are the system's documents, sizes the bytes of each folder's files.
        /// </summary>
        public static byte[] GetSysStatus(string data)
        {
            // The index and log folders are read separately with the same SystemId filter; a
            // missing folder gives 0 for both its count and its size.
            var query = JsonHelper.Deserialize<LuceneStateQuery>(data);
            var system = Sys(query.systemId);
            var result = new LuceneStateResult();
            result.indexCount = Count(query.indexFile, system);
            result.indexSize = Size(query.indexFile);
            result.logCount = Count(query.logIndexFile, system);
            result.logSize = Size(query.logIndexFile);
            return Json(result);
        }

        /// <summary>
        /// Log entries that name a document (DocRID above 0) are alterations, the rest views.
        /// </summary>
        public static byte[] CountUserOperateRecord(string data)
        {
            var query = JsonHelper.Deserialize<EsSysLogQuery>(data);
            var logs = Read(query.IndexFile, new List<EsSysLogInfo>(), searcher =>
            {
                // Asks for as many hits as the index has document slots (MaxDoc, deleted ones
                // included), so every match comes back; the result size must be at least 1, since
                // a top-n search needs n above 0.
                var hits = searcher.Search(LogQuery(query), Math.Max(1, searcher.IndexReader.MaxDoc)).ScoreDocs;
                return hits.Select(hit => Stored<EsSysLogInfo>(searcher, hit)).ToList();
            });
            var result = new List<LuceneUserOperateResult>();
            // Users are listed in UserId order, and each name comes from the group's first log in
            // hit order.
            foreach (var user in logs.GroupBy(log => log.UserId).OrderBy(group => group.Key))
            {
                var record = new LuceneUserOperateResult();
                record.userId = user.Key;
                record.userName = user.First().UserName;
                // For example, a user with logs whose DocRIDs are 0, 5 and 7 counts 1 view and 2
                // alterations.
                record.viewCount = user.Count(log => log.DocRID <= 0);
                record.alterCount = user.Count(log => log.DocRID > 0);
                result.Add(record);
            }
            return Json(result);
        }

        /// <summary>
        /// docTypes pairs are DocType ranges (Key to Value), ids are DocRIDs; a list matches if any
        /// of its items does.
        /// </summary>
        private static BooleanQuery IndexQuery(EsSysIndexQuery query)
        {
            // Every filter is a MUST clause, so a document has to pass all of them. A filter whose
            // value is missing or empty adds nothing; only the SystemId clause is always present.
            var all = new BooleanQuery();
            all.Add(Sys(query.SystemId), Occur.MUST);
            Text(all, IndexText, query.keyword);
            Any(all, query.docTypes?.Select(pair => Range("DocType", pair.Key, pair.Value)));
            // Each id becomes a one-value range on DocRID; an id that is not an integer makes
            // Int32.Parse throw, and the request answers with a 500.
            Any(all, query.ids?.Select(id => Range("DocRID", Int32.Parse(id), Int32.Parse(id))));
            Any(all, query.uids?.Select(uid => new TermQuery(new Term("UID", uid))));
            // A docType or branch of 0 or below means no filter on that field.
            if (query.docType > 0)
            {
                all.Add(Range("DocType", query.docType, query.docType), Occur.MUST);
            }
            if (query.branch > 0)
            {
                all.Add(Range("Branch", query.branch, query.branch), Occur.MUST);
            }
            return all;
        }

        private static BooleanQuery LogQuery(EsSysLogQuery query)
        {
            var all = new BooleanQuery();
            all.Add(Sys(query.SystemId), Occur.MUST);
            Text(all, LogText, query.keyword);
            Text(all, new[] { "BussName" }, query.bussName);
            Text(all, new[] { "UserName" }, query.userName);
            Any(all, query.funId?.Select(funId => Range("FunId", funId, funId)));
            if (!String.IsNullOrEmpty(query.userId))
            {
                all.Add(new TermQuery(new Term("UserId", query.userId)), Occur.MUST);
            }
            // Either date bound works alone, because a bound of 0 or below becomes null, which the
            // range treats as open; with sdate 100 and edate 0, any OpDate of 100 or more matches.
            if (query.sdate > 0 || query.edate > 0)
            {
                int? start = query.sdate > 0 ? query.sdate : (int?)null;
                int? end = query.edate > 0 ? query.edate : (int?)null;
                all.Add(NumericRangeQuery.NewInt32Range("OpDate", start, end, true, true), Occur.MUST);
            }
            return all;
        }

        /// <summary>
        /// total counts the whole query; the page is the pageSize newest hits with an OrderbyId
        /// below the query's.
        /// </summary>
        private static byte[] Hits<T>(EsQueryBase page, Query query) where T : EsInfoBase
        {
            var result = new LuceneHitsResult<T>();
            return Json(Read(page.IndexFile, result, searcher =>
            {
                // TotalHits from a one-hit search is the full match count, without collecting
                // every hit.
                result.total = searcher.Search(query, 1).TotalHits;
                // A pageSize of 0 or below answers with the total alone.
                if (page.pageSize <= 0)
                {
                    return result;
                }
                // The OrderbyId upper bound is exclusive, which makes it a cursor: with ids 1 to
                // 50 all matching, OrderbyId 21 and pageSize 10 return ids 20 down to 11.
                var below = new BooleanQuery();
                below.Add(query, Occur.MUST);
                below.Add(NumericRangeQuery.NewInt32Range("OrderbyId", null, page.OrderbyId, true, false), Occur.MUST);
                // The sort reads the NumericDocValuesField that Doc adds under OrderbyId; the
                // Int32Field of the same name serves only the range query.
                var newestFirst = new Sort(new SortField("OrderbyId", SortFieldType.INT32, true));
                foreach (var scoreDoc in searcher.Search(below, null, page.pageSize, newestFirst).ScoreDocs)
                {
                    var hit = Stored<T>(searcher, scoreDoc);
                    // Every hit carries the full match count, not the size of the page.
                    hit.HitsTotal = result.total;
                    result.list.Add(hit);
                }
                return result;
            }));
        }

        private static Document Doc(EsInfoBase info, string[] names, string[] texts, params Field[] fields)
        {
            var doc = new Document();
            // SystemId is indexed as a string term, so Sys must format the id the same way. Only
            // Json is stored; every other field exists just for matching and sorting.
            doc.Add(new StringField("SystemId", info.SystemId.ToString(), Field.Store.NO));
            doc.Add(new Int32Field("OrderbyId", info.OrderbyId, Field.Store.NO));
            doc.Add(new NumericDocValuesField("OrderbyId", info.OrderbyId));
            doc.Add(new StoredField("Json", JsonHelper.Serialize(info)));
            for (int i = 0; i < names.Length; i++)
            {
                // A null text is indexed as empty and adds no terms for that field.
                doc.Add(new TextField(names[i], texts[i] ?? "", Field.Store.NO));
            }
            foreach (var field in fields)
            {
                doc.Add(field);
            }
            return doc;
        }

        private static T Stored<T>(IndexSearcher searcher, ScoreDoc scoreDoc)
        {
            return JsonHelper.Deserialize<T>(searcher.Doc(scoreDoc.Doc).Get("Json"));
        }

        private static int Count(string path, Query query)
        {
            return Read(path, 0, searcher => searcher.Search(query, 1).TotalHits);
        }

        private static Field Num(string name, int value)
        {
            return new Int32Field(name, value, Field.Store.NO);
        }

        private static Query Range(string name, int min, int max)
        {
            return NumericRangeQuery.NewInt32Range(name, min, max, true, true);
        }

        private static Query Sys(int systemId)
        {
            return new TermQuery(new Term("SystemId", systemId.ToString()));
        }

        private static Query Key(int systemId, string uid)
        {
            var key = new BooleanQuery();
            key.Add(Sys(systemId), Occur.MUST);
            key.Add(new TermQuery(new Term("UID", uid)), Occur.MUST);
            return key;
        }

        private static void Any(BooleanQuery all, IEnumerable<Query> items)
        {
            var any = new BooleanQuery();
            foreach (var item in items ?? Enumerable.Empty<Query>())
            {
                any.Add(item, Occur.SHOULD);
            }
            if (any.Clauses.Count > 0)
            {
                all.Add(any, Occur.MUST);
            }
        }

        /// <summary>
        /// Every word of the text must be in one of the fields; a run of Chinese is a phrase.
        /// </summary>
        private static void Text(BooleanQuery all, string[] fields, string text)
        {
            if (String.IsNullOrWhiteSpace(text))
            {
                return;
            }
            var parser = new MultiFieldQueryParser(Version, fields, Analyzer);
            parser.DefaultOperator = Operator.AND;
            parser.AutoGeneratePhraseQueries = true;
            all.Add(parser.Parse(QueryParserBase.Escape(text)), Occur.MUST);
        }

        /// <summary>
        /// One write at a time, given the folder's next OrderbyIds; commits the last id given.
        /// </summary>
        private static byte[] Write(string path, Action<IndexWriter, Func<int>> write)
        {
            if (String.IsNullOrEmpty(path))
            {
                throw new ArgumentException("IndexFile is empty.");
            }
            lock (WriteLock)
            {
                using (var directory = FSDirectory.Open(path))
                using (var writer = new IndexWriter(directory, new IndexWriterConfig(Version, Analyzer)))
                {
                    // The last id handed out is kept in the commit user data. A fresh index has
                    // none and starts from 0, so its first document gets 1.
                    writer.CommitData.TryGetValue("OrderbyId", out var saved);
                    var last = saved == null ? 0 : Int32.Parse(saved);
                    write(writer, () => ++last);
                    // The commit data is set on every write, even one that takes no id, so the
                    // stored value never goes down.
                    writer.SetCommitData(new Dictionary<string, string> { { "OrderbyId", last.ToString() } });
                    writer.Commit();
                }
            }
            return None;
        }

        /// <summary>
        /// A missing folder or one without an index answers empty.
        /// </summary>
        private static R Read<R>(string path, R empty, Func<IndexSearcher, R> search)
        {
            // Count, Hits and CountUserOperateRecord all pass their own empty value, so a folder
            // not yet written answers 0 or an empty result.
            if (!Exists(path))
            {
                return empty;
            }
            using (var directory = FSDirectory.Open(path))
            {
                if (!DirectoryReader.IndexExists(directory))
                {
                    return empty;
                }
                using (var reader = DirectoryReader.Open(directory))
                {
                    // Callbacks must finish reading before the reader closes, which is why hits
                    // are copied into lists or result objects inside them.
                    return search(new IndexSearcher(reader));
                }
            }
        }

        private static decimal Size(string path)
        {
            if (!Exists(path))
            {
                return 0;
            }
            // Only files directly in the folder are summed; files in subfolders are not counted.
            return new DirectoryInfo(path).GetFiles().Sum(file => file.Length);
        }

        private static bool Exists(string path)
        {
            return !String.IsNullOrEmpty(path) && System.IO.Directory.Exists(path);
        }

        private static byte[] Json(object value)
        {
            return Encoding.UTF8.GetBytes(JsonHelper.Serialize(value));
        }
    }
}
