// Stand-in for the com.epam.indigo .NET API, handing on to Debian's libindigo0d (and libinchi1 for InChI).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace com.epam.indigo;

public class IndigoException : Exception
{
    public IndigoException(string message) : base(message) { }
}

/// <summary>One Indigo session: every call selects the session first, then checks the result.</summary>
public class Indigo
{
    internal readonly ulong sid;
    internal bool released;

    static Indigo()
    {
        // Debian's libindigo-renderer is not linked against libindigo: make libindigo's symbols
        // global, then load the renderer so its render-* options exist before anyone sets them.
        try
        {
            N.dlopen(N.L, 0x102);
            N.dlopen(N.Renderer, 0x2);
        }
        catch (Exception) { }
    }

    public Indigo()
    {
        sid = N.indigoAllocSessionId();
    }

    ~Indigo()
    {
        released = true;
        N.indigoSetSessionId(sid);
        N.indigoFreeAllObjects();
        N.indigoReleaseSessionId(sid);
    }

    internal void Enter() => N.indigoSetSessionId(sid);

    internal static IndigoException Error() => new IndigoException(Marshal.PtrToStringAnsi(N.indigoGetLastError()));

    internal int Int(Func<int> call) => Check(call, result => result < 0);

    internal float Float(Func<float> call) => Check(call, result => result < 0);

    internal string Str(Func<IntPtr> call) => Marshal.PtrToStringAnsi(Check(call, result => result == IntPtr.Zero));

    T Check<T>(Func<T> call, Func<T, bool> failed)
    {
        Enter();
        T result = call();
        if (failed(result)) throw Error();
        return result;
    }

    internal byte[] Bytes(N.Data call, int handle)
    {
        IntPtr data = IntPtr.Zero;
        int size = 0;
        Int(() => call(handle, out data, out size));
        var bytes = new byte[size];
        Marshal.Copy(data, bytes, 0, size);
        return bytes;
    }

    internal IndigoObject Obj(Func<int> call, bool reaction = false, bool query = false) =>
        new IndigoObject(this, Int(call), reaction, query);

    public void setOption(string name, string value) => Int(() => N.indigoSetOption(name, value));

    public void setOption(string name, bool value) => Int(() => N.indigoSetOptionBool(name, value ? 1 : 0));

    public void setOption(string name, int x, int y) => Int(() => N.indigoSetOptionXY(name, x, y));

    public void setOption(string name, int value) => Int(() => N.indigoSetOptionInt(name, value));

    public IndigoObject loadMolecule(string text) => Obj(() => N.indigoLoadMoleculeFromString(text));

    public IndigoObject loadQueryMolecule(string text) => Obj(() => N.indigoLoadQueryMoleculeFromString(text), false, true);

    public IndigoObject loadReaction(string text) => Obj(() => N.indigoLoadReactionFromString(text), true);

    public IndigoObject loadQueryReaction(string text) => Obj(() => N.indigoLoadQueryReactionFromString(text), true, true);

    public IndigoObject writeBuffer() => Obj(N.indigoWriteBuffer);

    /// <summary>
    /// Checks valence, ambiguous_h, radicals, pseudoatoms (those named in types, or all): a JSON object
    /// with a message per failed check; a structure that does not load gives "stereo" or "load".
    /// </summary>
    public string checkStructure(string structure, string types)
    {
        // Only valence, ambiguous_h, radicals and pseudoatoms are checked here, plus a load or
        // stereo entry when loading throws. Indigo's own checkStructure knows further check types.
        // In this stub, any other name in types produces no entry, so a types string that names
        // only such checks gives "{}".
        var wanted = (types ?? "").ToLowerInvariant().Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        var found = new List<string>();
        void Add(string check, string message)
        {
            if (!string.IsNullOrEmpty(message) && (wanted.Length == 0 || wanted.Contains(check) || check == "load"))
                found.Add(Quote(check) + ":" + Quote(message));
        }
        string Count(int n, string what) => n == 0 ? "" : "Structure contains " + n + " " + what;
        try
        {
            bool reaction = structure.Contains(">") || structure.StartsWith("$RXN");
            using (var item = reaction ? loadReaction(structure) : loadMolecule(structure))
            {
                var atoms = new List<IndigoObject.Atom>();
                item.EachMolecule(m => atoms.AddRange(item.Atoms(m)));
                Add("valence", Str(() => N.indigoCheckBadValence(item.id)));
                Add("ambiguous_h", Str(() => N.indigoCheckAmbiguousH(item.id)));
                Add("radicals", Count(atoms.Count(a => a.Radical != 0), "atom(s) with radicals"));
                Add("pseudoatoms", Count(atoms.Count(a => a.Pseudo), "pseudoatom(s)"));
            }
        }
        catch (IndigoException e)
        {
            Add(e.Message.Contains("stereo") || e.Message.Contains("chiral") ? "stereo" : "load", e.Message);
        }
        return "{" + string.Join(",", found) + "}";
    }

    internal static string Quote(string text)
    {
        var sb = new StringBuilder("\"");
        foreach (char c in text)
        {
            if (c == '"' || c == '\\') sb.Append('\\').Append(c);
            else if (c < ' ') sb.AppendFormat("\\u{0:x4}", (int)c);
            else sb.Append(c);
        }
        return sb.Append('"').ToString();
    }
}

/// <summary>The C functions used, from Debian's libindigo.so.0d.</summary>
internal static class N
{
    internal const string L = "libindigo.so.0d";
    internal const string Renderer = "libindigo-renderer.so.0d";

    internal delegate int Data(int handle, out IntPtr data, out int size);

    [DllImport("libdl.so.2")] public static extern IntPtr dlopen(string file, int mode);
    [DllImport(Renderer)] public static extern int indigoRender(int item, int output);

    [DllImport(L)] public static extern ulong indigoAllocSessionId();
    [DllImport(L)] public static extern void indigoSetSessionId(ulong id);
    [DllImport(L)] public static extern void indigoReleaseSessionId(ulong id);
    [DllImport(L)] public static extern IntPtr indigoGetLastError();
    [DllImport(L)] public static extern int indigoFree(int handle);
    [DllImport(L)] public static extern int indigoFreeAllObjects();
    [DllImport(L)] public static extern int indigoClone(int handle);
    [DllImport(L)] public static extern int indigoSetOption(string name, string value);
    [DllImport(L)] public static extern int indigoSetOptionInt(string name, int value);
    [DllImport(L)] public static extern int indigoSetOptionBool(string name, int value);
    [DllImport(L)] public static extern int indigoSetOptionXY(string name, int x, int y);
    [DllImport(L)] public static extern int indigoLoadMoleculeFromString(string text);
    [DllImport(L)] public static extern int indigoLoadQueryMoleculeFromString(string text);
    [DllImport(L)] public static extern int indigoLoadReactionFromString(string text);
    [DllImport(L)] public static extern int indigoLoadQueryReactionFromString(string text);
    [DllImport(L)] public static extern int indigoWriteBuffer();
    [DllImport(L)] public static extern int indigoClose(int output);
    [DllImport(L)] public static extern int indigoToBuffer(int handle, out IntPtr buffer, out int size);
    [DllImport(L)] public static extern int indigoSerialize(int handle, out IntPtr buffer, out int size);
    [DllImport(L)] public static extern int indigoUnserialize(byte[] buffer, int size);
    [DllImport(L)] public static extern int indigoSdfAppend(int output, int item);
    [DllImport(L)] public static extern int indigoNext(int iterator);
    [DllImport(L)] public static extern int indigoIndex(int item);
    [DllImport(L)] public static extern int indigoCountMolecules(int reaction);
    [DllImport(L)] public static extern int indigoGetMolecule(int reaction, int index);
    [DllImport(L)] public static extern int indigoIterateMolecules(int reaction);
    [DllImport(L)] public static extern int indigoIterateReactants(int reaction);
    [DllImport(L)] public static extern int indigoIterateProducts(int reaction);
    [DllImport(L)] public static extern float indigoMolecularWeight(int molecule);
    [DllImport(L)] public static extern float indigoMonoisotopicMass(int molecule);
    [DllImport(L)] public static extern float indigoMostAbundantMass(int molecule);
    [DllImport(L)] public static extern int indigoGrossFormula(int molecule);
    [DllImport(L)] public static extern IntPtr indigoToString(int handle);
    [DllImport(L)] public static extern IntPtr indigoCanonicalSmiles(int item);
    [DllImport(L)] public static extern IntPtr indigoSmiles(int item);
    [DllImport(L)] public static extern IntPtr indigoMolfile(int molecule);
    [DllImport(L)] public static extern IntPtr indigoRxnfile(int reaction);
    [DllImport(L)] public static extern IntPtr indigoCml(int item);
    [DllImport(L)] public static extern IntPtr indigoName(int item);
    [DllImport(L)] public static extern IntPtr indigoGetProperty(int item, string name);
    [DllImport(L)] public static extern int indigoIterateProperties(int item);
    [DllImport(L)] public static extern int indigoSetName(int item, string name);
    [DllImport(L)] public static extern int indigoSetProperty(int item, string name, string value);
    [DllImport(L)] public static extern int indigoLayout(int item);
    [DllImport(L)] public static extern int indigoAromatize(int item);
    [DllImport(L)] public static extern int indigoDearomatize(int item);
    [DllImport(L)] public static extern int indigoMarkStereobonds(int item);
    [DllImport(L)] public static extern int indigoHasCoord(int molecule);
    [DllImport(L)] public static extern int indigoSetXYZ(int atom, float x, float y, float z);
    [DllImport(L)] public static extern int indigoIterateAtoms(int molecule);
    [DllImport(L)] public static extern int indigoIterateBonds(int molecule);
    [DllImport(L)] public static extern IntPtr indigoSymbol(int atom);
    [DllImport(L)] public static extern int indigoAtomicNumber(int atom);
    [DllImport(L)] public static extern int indigoIsPseudoatom(int atom);
    [DllImport(L)] public static extern int indigoIsRSite(int atom);
    [DllImport(L)] public static extern int indigoGetCharge(int atom, out int charge);
    [DllImport(L)] public static extern int indigoGetRadical(int atom, out int radical);
    [DllImport(L)] public static extern int indigoIsotope(int atom);
    [DllImport(L)] public static extern int indigoCountImplicitHydrogens(int atom);
    [DllImport(L)] public static extern IntPtr indigoXYZ(int atom);
    [DllImport(L)] public static extern int indigoSource(int bond);
    [DllImport(L)] public static extern int indigoDestination(int bond);
    [DllImport(L)] public static extern int indigoBondOrder(int bond);
    [DllImport(L)] public static extern int indigoBondStereo(int bond);
    [DllImport(L)] public static extern IntPtr indigoCheckBadValence(int item);
    [DllImport(L)] public static extern IntPtr indigoCheckAmbiguousH(int item);
    [DllImport(L)] public static extern int indigoSubstructureMatcher(int target, string mode);
    [DllImport(L)] public static extern int indigoMatch(int matcher, int query);
    [DllImport(L)] public static extern int indigoExactMatch(int item1, int item2, string flags);
    [DllImport(L)] public static extern int indigoFingerprint(int item, string type);
    [DllImport(L)] public static extern float indigoSimilarity(int item1, int item2, string metrics);
}
