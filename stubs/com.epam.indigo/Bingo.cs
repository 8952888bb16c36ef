// Stand-in for the com.epam.indigo .NET API, handing on to Debian's libindigo0d (and libinchi1 for InChI).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace com.epam.indigo;

/// <summary>
/// An index kept in its folder as bingo.db: a line "R" (reactions) or "M" (molecules), then one
/// "id, tab, base64 of indigoSerialize" line per record, searched with Indigo's matchers.
/// </summary>
public class Bingo
{
    const string FileName = "bingo.db";
    readonly Indigo indigo;
    readonly string file;
    readonly bool reactions;
    readonly List<Record> records = new List<Record>();

    class Record
    {
        public int Id;
        public string Line;
        public IndigoObject Item, Fingerprint;
    }

    Bingo(Indigo indigo, string folder, bool reactions)
    {
        this.indigo = indigo;
        this.reactions = reactions;
        file = Path.Combine(folder, FileName);
    }

    public static Bingo createDatabaseFile(Indigo indigo, string path, string type, string options)
    {
        if (type != "molecule" && type != "reaction") throw new IndigoException("bingo: unknown database type " + type);
        Directory.CreateDirectory(path);
        var bingo = new Bingo(indigo, path, type == "reaction");
        File.WriteAllText(bingo.file, (bingo.reactions ? "R" : "M") + "\n");
        return bingo;
    }

    public static Bingo loadDatabaseFile(Indigo indigo, string path, string options)
    {
        string file = Path.Combine(path, FileName);
        if (!File.Exists(file)) throw new IndigoException("bingo: no database in " + path);
        string[] lines = File.ReadAllLines(file);
        var bingo = new Bingo(indigo, path, lines.Length > 0 && lines[0] == "R");
        foreach (string line in lines.Skip(1).Where(l => l.Length > 0))
        {
            int tab = line.IndexOf('\t');
            byte[] data = Convert.FromBase64String(line.Substring(tab + 1));
            var item = indigo.Obj(() => N.indigoUnserialize(data, data.Length), bingo.reactions);
            bingo.records.Add(new Record { Id = int.Parse(line.Substring(0, tab)), Line = line, Item = item });
        }
        return bingo;
    }

    public void insert(IndigoObject item, int id)
    {
        if (item.reaction != reactions) throw new IndigoException("bingo: this index holds " + (reactions ? "reactions" : "molecules"));
        if (records.Any(r => r.Id == id)) throw new IndigoException("bingo: id " + id + " is already in the index");
        // The index keeps its own aromatized copy, whatever the caller does with the item later.
        var own = item.In(indigo, handle => indigo.Obj(() => N.indigoClone(handle), reactions));
        own.aromatize();
        string line = id + "\t" + Convert.ToBase64String(indigo.Bytes(N.indigoSerialize, own.id));
        File.AppendAllText(file, line + "\n");
        records.Add(new Record { Id = id, Line = line, Item = own });
    }

    public void delete(int id)
    {
        var record = records.FirstOrDefault(r => r.Id == id) ?? throw new IndigoException("bingo: id " + id + " is not in the index");
        records.Remove(record);
        string temp = file + ".tmp";
        File.WriteAllLines(temp, new[] { reactions ? "R" : "M" }.Concat(records.Select(r => r.Line)));
        File.Copy(temp, file, true);
        File.Delete(temp);
        Drop(record);
    }

    public BingoObject searchSub(IndigoObject query) => Search(query, (q, r) =>
    {
        int matcher = indigo.Int(() => N.indigoSubstructureMatcher(r.Item.id, ""));
        try { return Found(indigo.Int(() => N.indigoMatch(matcher, q))); }
        finally { N.indigoFree(matcher); }
    });

    public BingoObject searchExact(IndigoObject query) => Search(query, (q, r) => Found(indigo.Int(() => N.indigoExactMatch(r.Item.id, q, ""))));

    /// <summary>Tanimoto similarity of Indigo's "sim" fingerprints, from min to max, most similar first.</summary>
    public BingoObject searchSim(IndigoObject query, float min, float max)
    {
        var found = new List<KeyValuePair<int, float>>();
        IndigoObject fingerprint = null;
        try
        {
            Search(query, (q, r) =>
            {
                fingerprint = fingerprint ?? indigo.Obj(() => N.indigoFingerprint(q, "sim"));
                r.Fingerprint = r.Fingerprint ?? indigo.Obj(() => N.indigoFingerprint(r.Item.id, "sim"));
                float similarity = indigo.Float(() => N.indigoSimilarity(fingerprint.id, r.Fingerprint.id, "tanimoto"));
                if (similarity >= min && similarity <= max) found.Add(new KeyValuePair<int, float>(r.Id, similarity));
                return false;
            });
        }
        finally { fingerprint?.Dispose(); }
        return new BingoObject(found.OrderByDescending(f => f.Value).Select(f => f.Key).ToList());
    }

    public void close()
    {
        records.ForEach(Drop);
        records.Clear();
    }

    BingoObject Search(IndigoObject query, Func<int, Record, bool> test) => query.In(indigo, handle =>
    {
        using (var copy = indigo.Obj(() => N.indigoClone(handle), reactions, query.query))
        {
            copy.aromatize();
            return new BingoObject(records.Where(r => test(copy.id, r)).Select(r => r.Id).ToList());
        }
    });

    static bool Found(int match)
    {
        if (match != 0) N.indigoFree(match);
        return match != 0;
    }

    static void Drop(Record record)
    {
        record.Item.Dispose();
        record.Fingerprint?.Dispose();
    }
}

/// <summary>The ids a Bingo search found, walked with next() and getCurrentId().</summary>
public class BingoObject : IDisposable
{
    readonly List<int> ids;
    int position = -1;

    internal BingoObject(List<int> ids)
    {
        this.ids = ids;
    }

    public bool next() => ++position < ids.Count;

    public int getCurrentId()
    {
        if (position < 0 || position >= ids.Count) throw new IndigoException("bingo: no current result");
        return ids[position];
    }

    public void close() => position = ids.Count;

    public void Dispose() => close();
}
