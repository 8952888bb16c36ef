// Stand-in for the com.epam.indigo .NET API, handing on to Debian's libindigo0d (and libinchi1 for InChI).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace com.epam.indigo;

/// <summary>Standard InChI from libinchi1's GetStdINCHI, given the atoms and bonds as inchi_Atom records.</summary>
public class IndigoInchi
{
    const string Lib = "libinchi.so.1";
    const int AtomSize = 120, MaxBonds = 20;
    static readonly object busy = new object();   // libinchi is not reentrant
    readonly Indigo indigo;
    string auxInfo = "";

    public IndigoInchi(Indigo indigo)
    {
        this.indigo = indigo;
    }

    public string getAuxInfo() => auxInfo;

    public string getInchi(IndigoObject molecule)
    {
        if (molecule.reaction || molecule.query) throw new IndigoException("inchi: a molecule is expected");
        // A working copy in Kekulé form, with 2D coordinates and wedges that carry the stereo.
        List<IndigoObject.Atom> atoms;
        List<IndigoObject.Bond> bonds;
        using (var work = molecule.In(indigo, handle => indigo.Obj(() => N.indigoClone(handle))))
        {
            work.dearomatize();
            if (indigo.Int(() => N.indigoHasCoord(work.id)) == 0) work.layout();
            indigo.Int(() => N.indigoMarkStereobonds(work.id));
            atoms = work.Atoms(work.id);
            bonds = work.Bonds(work.id);
        }
        auxInfo = "";
        if (atoms.Count == 0) return "";

        // inchi_Atom: x, y, z (double); neighbor[20] (short); bond_type[20], bond_stereo[20] (sbyte);
        // elname[6]; num_bonds (short); num_iso_H[4] (sbyte); isotopic_mass (short); radical; charge.
        var raw = new byte[atoms.Count * AtomSize];
        for (int i = 0; i < atoms.Count; i++)
        {
            var a = atoms[i];
            int at = i * AtomSize;
            Buffer.BlockCopy(new[] { (double)a.X, a.Y, a.Z }, 0, raw, at, 24);
            byte[] name = Encoding.ASCII.GetBytes(a.Symbol);
            Array.Copy(name, 0, raw, at + 104, Math.Min(name.Length, 5));
            raw[at + 112] = (byte)(sbyte)a.ImplicitH;   // -1: libinchi adds the hydrogens itself
            BitConverter.GetBytes((short)a.Isotope).CopyTo(raw, at + 116);
            raw[at + 118] = (byte)a.Radical;
            raw[at + 119] = (byte)(sbyte)a.Charge;
        }
        foreach (var b in bonds)
        {
            // Each bond sits once, in the list of its first atom (the narrow end of a wedge).
            int at = b.A * AtomSize, k = BitConverter.ToInt16(raw, at + 110);
            if (k == MaxBonds) throw new IndigoException("inchi: more than 20 bonds on one atom");
            BitConverter.GetBytes((short)b.B).CopyTo(raw, at + 24 + 2 * k);
            raw[at + 64 + k] = (byte)b.Order;
            raw[at + 84 + k] = (byte)(b.Stereo == 4 && b.Order == 2 ? 3 : b.Stereo);
            BitConverter.GetBytes((short)(k + 1)).CopyTo(raw, at + 110);
        }

        var pin = GCHandle.Alloc(raw, GCHandleType.Pinned);
        IntPtr options = Marshal.StringToHGlobalAnsi("");
        try
        {
            var input = new Input { atom = pin.AddrOfPinnedObject(), options = options, numAtoms = (short)atoms.Count };
            var output = new Output();
            lock (busy)
            {
                int result = GetStdINCHI(ref input, ref output);
                try
                {
                    // 0 is fine, 1 fine with a warning; anything else produced no InChI.
                    if (result != 0 && result != 1)
                        throw new IndigoException("inchi: " + (Marshal.PtrToStringAnsi(output.message) ?? "error " + result));
                    auxInfo = Marshal.PtrToStringAnsi(output.auxInfo) ?? "";
                    return Marshal.PtrToStringAnsi(output.inchi) ?? "";
                }
                finally { FreeStdINCHI(ref output); }
            }
        }
        finally
        {
            pin.Free();
            Marshal.FreeHGlobal(options);
        }
    }

    public string getInchiKey(string inchi)
    {
        if (string.IsNullOrEmpty(inchi)) return "";
        var key = new StringBuilder(32);
        int result;
        lock (busy) result = GetINCHIKeyFromINCHI(inchi, 0, 0, key, new StringBuilder(72), new StringBuilder(72));
        if (result != 0) throw new IndigoException("inchi: cannot make a key (code " + result + ") from " + inchi);
        return key.ToString();
    }

    struct Input
    {
        public IntPtr atom, stereo0D, options;
        public short numAtoms, numStereo0D;
    }

    struct Output
    {
        public IntPtr inchi, auxInfo, message, log;
    }

    [DllImport(Lib)] static extern int GetStdINCHI(ref Input input, ref Output output);
    [DllImport(Lib)] static extern void FreeStdINCHI(ref Output output);
    [DllImport(Lib)] static extern int GetINCHIKeyFromINCHI(string inchi, int extra1, int extra2, StringBuilder key, StringBuilder text1, StringBuilder text2);
}
