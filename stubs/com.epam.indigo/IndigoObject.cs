// Stand-in for the com.epam.indigo .NET API, handing on to Debian's libindigo0d (and libinchi1 for InChI).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace com.epam.indigo;

/// <summary>A handle in its Indigo's session: a molecule, reaction, query or output buffer.</summary>
public class IndigoObject : IDisposable
{
    internal readonly Indigo owner;
    internal readonly int id;
    internal readonly bool reaction, query;
    bool freed;

    internal IndigoObject(Indigo owner, int id, bool reaction = false, bool query = false)
    {
        this.owner = owner;
        this.id = id;
        this.reaction = reaction;
        this.query = query;
    }

    ~IndigoObject() => Free();

    int Int(Func<int> call) => owner.Int(call);

    string Str(Func<IntPtr> call) => owner.Str(call);

    public Indigo indigo() => owner;

    public int countMolecules() => Int(() => N.indigoCountMolecules(id));

    public IndigoObject getMolecule(int index) => owner.Obj(() => N.indigoGetMolecule(id, index), false, query);

    public double molecularWeight() => Mass(N.indigoMolecularWeight);

    public double monoisotopicMass() => Mass(N.indigoMonoisotopicMass);

    public double mostAbundantMass() => Mass(N.indigoMostAbundantMass);

    // The library works in float; going through decimal keeps its 7 digits without float noise.
    double Mass(Func<int, float> call) => (double)(decimal)owner.Float(() => call(id));

    public string grossFormula() => reaction ? PerRole(Formula, " + ", " > ") : Formula(id);

    /// <summary>Each element's share of the weight, e.g. "C 52.14 H 13.13 O 34.73".</summary>
    public string massComposition() => reaction ? PerRole(Composition, " + ", " > ") : Composition(id);

    public string canonicalSmiles() => Str(() => N.indigoCanonicalSmiles(id));

    public string smiles() => Str(() => N.indigoSmiles(id));

    public string molfile() => Str(() => N.indigoMolfile(id));

    public string rxnfile() => Str(() => N.indigoRxnfile(id));

    public string cml() => Str(() => N.indigoCml(id));

    /// <summary>SMARTS written from the atoms and bonds, e.g. "[#6]-[#6]-[#8]".</summary>
    public string smarts() => reaction ? PerRole(Smarts, ".", ">>") : Smarts(id);

    public void layout() => Int(() => N.indigoLayout(id));

    public void aromatize() => Int(() => N.indigoAromatize(id));

    public void dearomatize() => Int(() => N.indigoDearomatize(id));

    public void setName(string name) => Int(() => N.indigoSetName(id, name));

    public void setProperty(string name, string value) => Int(() => N.indigoSetProperty(id, name, value));

    public void sdfAppend(IndigoObject item) => item.In(owner, handle => Int(() => N.indigoSdfAppend(id, handle)));

    public byte[] toBuffer() => owner.Bytes(N.indigoToBuffer, id);

    public void close() => Int(() => N.indigoClose(id));

    public void dispose() => Dispose();

    public void Dispose()
    {
        Free();
        GC.SuppressFinalize(this);
    }

    void Free()
    {
        if (freed || owner.released) return;
        freed = true;
        owner.Enter();
        N.indigoFree(id);
    }

    /// <summary>Indigo's layout, turned (or mirrored) and moved onto the drawn positions; wedges re-marked.</summary>
    public void clean2d() => EachMolecule(m =>
    {
        // Unlike Indigo's clean2d, which adjusts the existing drawing inside the library, this
        // stub throws the drawn geometry away and runs a full layout. It then only turns, mirrors
        // and moves that layout onto the old centre, so bond lengths and angles come from the
        // layout, not from the drawing.
        var drawn = Atoms(m);
        Int(() => N.indigoLayout(m));
        if (drawn.All(a => a.X == 0 && a.Y == 0)) return;
        var laid = Atoms(m);
        double px = drawn.Average(a => a.X), py = drawn.Average(a => a.Y);
        double qx = laid.Average(a => a.X), qy = laid.Average(a => a.Y);
        // The best turn of the laid-out copy, or of its mirror image: whichever fits more closely.
        double best = 0, cos = 1, sin = 0, flip = 1;
        foreach (double f in new[] { 1.0, -1.0 })
        {
            double dot = 0, cross = 0;
            for (int i = 0; i < drawn.Count; i++)
            {
                double x = f * (laid[i].X - qx), y = laid[i].Y - qy, u = drawn[i].X - px, v = drawn[i].Y - py;
                dot += u * x + v * y;
                cross += v * x - u * y;
            }
            double fit = Math.Sqrt(dot * dot + cross * cross);
            if (fit > best) { best = fit; cos = dot / fit; sin = cross / fit; flip = f; }
        }
        Each(() => N.indigoIterateAtoms(m), h =>
        {
            var a = laid[Int(() => N.indigoIndex(h))];
            double x = flip * (a.X - qx), y = a.Y - qy;
            Int(() => N.indigoSetXYZ(h, (float)(cos * x - sin * y + px), (float)(sin * x + cos * y + py), 0));
        });
        Int(() => N.indigoMarkStereobonds(m));
    });

    /// <summary>Ketcher's plain JSON: the root lists the molecules (and a reaction's arrow), then each molecule.</summary>
    public string json()
    {
        using (var copy = WithCoordinates())
        {
            var nodes = new List<string>();
            var parts = new StringBuilder();
            var xs = new List<float>[] { new List<float>(), new List<float>() };
            void Add(int m, int side)
            {
                var atoms = copy.Atoms(m);
                xs[side].AddRange(atoms.Select(a => a.X));
                parts.Append(",\"mol" + nodes.Count + "\":{\"type\":\"molecule\",\"atoms\":[" + string.Join(",", atoms.Select(a =>
                    "{\"label\":" + Indigo.Quote(a.Symbol) + ",\"location\":[" + Num(a.X) + "," + Num(a.Y) + "," + Num(a.Z) + "]" +
                    (a.Charge != 0 ? ",\"charge\":" + a.Charge : "") + (a.Isotope != 0 ? ",\"isotope\":" + a.Isotope : "") +
                    (a.Radical != 0 ? ",\"radical\":" + a.Radical : "") + "}")) + "],\"bonds\":[" + string.Join(",", copy.Bonds(m).Select(b =>
                    "{\"type\":" + b.Order + ",\"atoms\":[" + b.A + "," + b.B + "]" + (b.Stereo != 0 ? ",\"stereo\":" + b.Stereo : "") + "}")) + "]}");
                nodes.Add("{\"$ref\":\"mol" + nodes.Count + "\"}");
            }
            if (!reaction) Add(copy.id, 0);
            else
            {
                copy.Each(() => N.indigoIterateReactants(copy.id), m => Add(m, 0));
                copy.Each(() => N.indigoIterateProducts(copy.id), m => Add(m, 1));
                float x1 = xs[0].Count > 0 ? xs[0].Max() + 1 : 0, x2 = Math.Max(xs[1].Count > 0 ? xs[1].Min() - 1 : 0, x1 + 1);
                nodes.Add("{\"type\":\"arrow\",\"data\":{\"mode\":\"open-angle\",\"pos\":[{\"x\":" + Num(x1) +
                    ",\"y\":0,\"z\":0},{\"x\":" + Num(x2) + ",\"y\":0,\"z\":0}]}}");
            }
            return "{\"root\":{\"nodes\":[" + string.Join(",", nodes) + "]}" + parts + "}";
        }
    }

    static string Num(double value) => value.ToString("0.####", CultureInfo.InvariantCulture);

    internal class Atom
    {
        public int Index, Number, Charge, Isotope, Radical, ImplicitH;   // Radical: 0, or 1-3 as in molfiles
        public string Symbol;
        public bool Pseudo;
        public float X, Y, Z;
    }

    internal class Bond
    {
        public int A, B, Order, Stereo;   // Stereo: a wedge from A as in molfiles: 1 up, 6 down, 4 either
    }

    /// <summary>Walks an iterator, freeing each item after the body has used it.</summary>
    internal void Each(Func<int> iterate, Action<int> body)
    {
        int iterator = Int(iterate), item;
        try
        {
            while ((item = Int(() => N.indigoNext(iterator))) != 0)
            {
                try { body(item); }
                finally { N.indigoFree(item); }
            }
        }
        finally { N.indigoFree(iterator); }
    }

    internal void EachMolecule(Action<int> body)
    {
        if (reaction) Each(() => N.indigoIterateMolecules(id), body);
        else body(id);
    }

    internal List<Atom> Atoms(int molecule)
    {
        var atoms = new List<Atom>();
        Each(() => N.indigoIterateAtoms(molecule), h =>
        {
            var a = new Atom { Index = Int(() => N.indigoIndex(h)), Symbol = Str(() => N.indigoSymbol(h)) };
            a.Pseudo = Int(() => N.indigoIsPseudoatom(h)) == 1 || Int(() => N.indigoIsRSite(h)) == 1;
            a.Number = a.Pseudo ? 0 : N.indigoAtomicNumber(h);
            N.indigoGetCharge(h, out a.Charge);
            N.indigoGetRadical(h, out a.Radical);
            a.Radical = Math.Max(0, a.Radical - 100);
            a.Isotope = Math.Max(0, N.indigoIsotope(h));
            a.ImplicitH = a.Pseudo ? 0 : N.indigoCountImplicitHydrogens(h);
            var xyz = new float[3];
            Marshal.Copy(N.indigoXYZ(h), xyz, 0, 3);
            a.X = xyz[0];
            a.Y = xyz[1];
            a.Z = xyz[2];
            atoms.Add(a);
        });
        return atoms;
    }

    internal List<Bond> Bonds(int molecule)
    {
        var bonds = new List<Bond>();
        int End(int atom)
        {
            int index = Int(() => N.indigoIndex(atom));
            N.indigoFree(atom);
            return index;
        }
        Each(() => N.indigoIterateBonds(molecule), h =>
        {
            int stereo = Int(() => N.indigoBondStereo(h));
            bonds.Add(new Bond
            {
                A = End(Int(() => N.indigoSource(h))),
                B = End(Int(() => N.indigoDestination(h))),
                Order = Int(() => N.indigoBondOrder(h)),
                Stereo = stereo == 5 ? 1 : stereo == 6 ? 6 : stereo == 4 ? 4 : 0,
            });
        });
        return bonds;
    }

    /// <summary>A copy in this session that has 2D coordinates (laid out if it had none).</summary>
    internal IndigoObject WithCoordinates()
    {
        var copy = owner.Obj(() => N.indigoClone(id), reaction, query);
        bool flat = true;
        copy.EachMolecule(m => flat &= Int(() => N.indigoHasCoord(m)) == 0);
        if (flat) copy.layout();
        return copy;
    }

    /// <summary>Runs use on this handle, or in another session on a copy with name and properties.</summary>
    internal T In<T>(Indigo target, Func<int, T> use)
    {
        if (target == owner) return use(id);
        var properties = new List<string[]>();
        if (!query) Each(() => N.indigoIterateProperties(id), p => properties.Add(new[] { Str(() => N.indigoName(p)), null }));
        properties.ForEach(p => p[1] = Str(() => N.indigoGetProperty(id, p[0])));
        string name = query ? "" : Str(() => N.indigoName(id)), text = reaction ? rxnfile() : molfile();
        Func<string, IndigoObject> load = reaction ? (query ? target.loadQueryReaction : target.loadReaction)
            : (query ? target.loadQueryMolecule : target.loadMolecule);
        using (var copy = load(text))
        {
            if (!query) copy.setName(name);
            properties.ForEach(p => copy.setProperty(p[0], p[1]));
            return use(copy.id);
        }
    }

    string Formula(int molecule)
    {
        int formula = Int(() => N.indigoGrossFormula(molecule));
        try { return Str(() => N.indigoToString(formula)); }
        finally { N.indigoFree(formula); }
    }

    static readonly Dictionary<string, float> weights = new Dictionary<string, float>();

    string Composition(int molecule)
    {
        var parts = new List<KeyValuePair<string, double>>();
        foreach (Match m in Regex.Matches(Formula(molecule), @"\b([A-Z][a-z]?)(\d*)\b"))
        {
            string element = m.Groups[1].Value;
            float weight;
            lock (weights)
                if (!weights.TryGetValue(element, out weight))
                    using (var atom = owner.loadMolecule("[" + element + "]"))   // one bare atom: the atomic weight
                        weights[element] = weight = owner.Float(() => N.indigoMolecularWeight(atom.id));
            int count = m.Groups[2].Value == "" ? 1 : int.Parse(m.Groups[2].Value);
            parts.Add(new KeyValuePair<string, double>(element, count * (double)weight));
        }
        double total = parts.Sum(c => c.Value);
        return string.Join(" ", parts.Select(c => c.Key + " " + (100 * c.Value / total).ToString("0.00", CultureInfo.InvariantCulture)));
    }

    /// <summary>Depth-first: the bonds left out of the tree close rings; all atoms and bonds are explicit.</summary>
    string Smarts(int molecule)
    {
        // This stub writes SMARTS itself rather than asking the library for it. Each atom carries
        // only isotope, atomic number (or * for pseudoatoms and R-sites) and charge, and each bond
        // only its order. Stereo, hydrogen counts and a query molecule's atom and bond constraints
        // are left out, whereas Indigo's own smarts writes a query's constraints.
        var atoms = Atoms(molecule);
        var bonds = Bonds(molecule);
        var links = atoms.Select(_ => new List<int>()).ToArray();
        for (int b = 0; b < bonds.Count; b++)
        {
            links[bonds[b].A].Add(b);
            links[bonds[b].B].Add(b);
        }
        int Other(int b, int a) => bonds[b].A == a ? bonds[b].B : bonds[b].A;
        string BondText(int b) => bonds[b].Order >= 1 && bonds[b].Order <= 4 ? "-=#:".Substring(bonds[b].Order - 1, 1) : "~";
        var seen = new bool[atoms.Count];
        var tree = new bool[bonds.Count];
        void Walk(int a)
        {
            seen[a] = true;
            foreach (int b in links[a])
                if (!seen[Other(b, a)]) { tree[b] = true; Walk(Other(b, a)); }
        }
        var sb = new StringBuilder();
        var ringDigit = new Dictionary<int, int>();
        int rings = 0;
        void Emit(int a, int fromBond)
        {
            Atom atom = atoms[a];
            int charge = Math.Abs(atom.Charge);
            sb.Append('[').Append(atom.Isotope > 0 ? atom.Isotope.ToString() : "").Append(atom.Pseudo ? "*" : "#" + atom.Number)
                .Append(atom.Charge > 0 ? "+" : atom.Charge < 0 ? "-" : "").Append(charge > 1 ? charge.ToString() : "").Append(']');
            foreach (int b in links[a].Where(b => !tree[b]))
            {
                if (ringDigit.TryGetValue(b, out int digit))
                {
                    sb.Append(BondText(b));
                    ringDigit.Remove(b);
                }
                else ringDigit[b] = digit = ++rings;
                sb.Append(digit < 10 ? digit.ToString() : "%" + digit);
            }
            var children = links[a].Where(b => tree[b] && b != fromBond).ToList();
            for (int i = 0; i < children.Count; i++)
            {
                bool last = i == children.Count - 1;
                sb.Append(last ? "" : "(").Append(BondText(children[i]));
                Emit(Other(children[i], a), children[i]);
                sb.Append(last ? "" : ")");
            }
        }
        for (int a = 0; a < atoms.Count; a++)
            if (!seen[a])
            {
                Walk(a);
                sb.Append(sb.Length > 0 ? "." : "");
                Emit(a, -1);
            }
        return sb.ToString();
    }

    /// <summary>A reaction's text from its reactants' and products' texts.</summary>
    string PerRole(Func<int, string> text, string plus, string arrow)
    {
        var reactants = new List<string>();
        var products = new List<string>();
        Each(() => N.indigoIterateReactants(id), m => reactants.Add(text(m)));
        Each(() => N.indigoIterateProducts(id), m => products.Add(text(m)));
        return string.Join(plus, reactants) + arrow + string.Join(plus, products);
    }
}
