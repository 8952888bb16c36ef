/*
 * Answers structure-editor commands with the Indigo library. Each method parses the input text as
 * a reaction or a molecule, applies the request's Indigo options and runs one operation, such as
 * conversion, 2D cleaning, layout, aromaticity change, validation or property calculation. It
 * returns UTF-8 bytes, usually a JSON-serialized ConvertCommandData. GetIndigo uses IsReact to
 * pick the parser and reports which one it used, and that flag decides whether results are written
 * as RXN or MOL text. Every parse makes a new Indigo session, so options set in one call do not
 * reach another. Recognize hands image bytes to an external command-line tool and parses the
 * structure text it writes.
 */
using com.epam.indigo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using cyvavo.utilities;
namespace cyvavo.soft.manager
{
    public class KetcherServices
    {

        /// <summary>
        /// Indigo takes option values as text, so each value goes through ToString. A null
        /// dictionary or a null value throws here.
        /// </summary>
        private static void SetIndigoOptions(com.epam.indigo.Indigo indigo, Dictionary<string, object> options)
        {
            foreach (KeyValuePair<string, object> option in options)
            {
                indigo.setOption(option.Key, option.Value.ToString());
            }
        }
        /// <summary>
        /// Treats the text as a reaction if it has "&gt;&gt;", starts with "$RXN", or has a "+" outside
        /// square brackets and does not start with a backslash. The "+" of a charged atom such as
        /// "[Na+]" sits inside brackets, so a charged molecule is not a reaction. GetIndigo loads by
        /// this test.
        /// </summary>
        public static bool IsReact(string smiles)
        {
            return (smiles.IndexOf(">>") > -1 || smiles.StartsWith("$RXN")) || (!smiles.StartsWith("\\") && Regex.IsMatch(smiles, @"\+(?![^\[]*\])"));
        }
        /// <summary>
        /// The new session stays reachable through the returned object's indigo(), which is how
        /// callers set options for this one structure.
        /// </summary>
        public static IndigoObject GetIndigo(string smiles, out bool isReact)
        {
            if (IsReact(smiles))
            {
                isReact = true;
                return new Indigo().loadReaction(smiles);
            }
            else
            {
                isReact = false;
                return new Indigo().loadMolecule(smiles);
            }
        }
        public static object GenerateImageAsBase64(GenerateImageCommandData data)
        {
            string smiles = data.@struct;
            IndigoObject mol = GetIndigo(data.@struct, out bool isReact);
            IndigoRenderer renderer = new IndigoRenderer(mol.indigo());
            mol.indigo().setOption("render-coloring", true);
            // Whatever render-output-format says, the bitmap is saved as PNG below, and the PNG
            // bytes are returned boxed as object.
            mol.indigo().setOption("render-output-format", data.outputFormat);
            mol.indigo().setOption("render-image-width", 500);
            mol.indigo().setOption("render-background-color", "255, 255, 255");
            var bmp = renderer.renderToBitmap(mol);
            var ms = new System.IO.MemoryStream();
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            bmp.Dispose();
            return ms.ToArray();
        }

        /// <summary>
        /// Returns JSON of a ConvertCommandData whose format echoes output_format. A format that
        /// matches none of the branches yields an empty struct.
        /// </summary>
        public static byte[] Convert(ConvertCommandData data)
        {
            IndigoObject mol = GetIndigo(data.@struct, out bool isReact);
            SetIndigoOptions(mol.indigo(), data.options);
            string struct_str = "";
            if (data.output_format == ChemicalMimeType.DaylightSmiles)
            {
                struct_str = mol.smiles();
            }
            // This chain is separate from the DaylightSmiles test above. A DaylightSmiles request
            // matches none of its branches, so the smiles() text is kept.
            if (data.output_format == ChemicalMimeType.ExtendedSmiles)
            {
                struct_str = mol.canonicalSmiles();
            }
            else if (data.output_format == ChemicalMimeType.DaylightSmarts)
            {
                struct_str = mol.smarts();
            }
            else if (data.output_format == ChemicalMimeType.Rxn)
            {
                struct_str = mol.rxnfile();
            }
            else if (data.output_format == ChemicalMimeType.Mol)
            {
                // A reaction requested as Mol still comes back as RXN text.
                struct_str = isReact ? mol.rxnfile() : mol.molfile();
            }
            else if (data.output_format == ChemicalMimeType.InChIAuxInfo)
            {
                IndigoInchi inchi1 = new IndigoInchi(mol.indigo());
                string inchi = inchi1.getInchi(mol);
                string auxInfo = inchi1.getAuxInfo();
                // The InChI string and its auxiliary info are returned together as the two
                // attributes of one InChI element.
                struct_str = string.Format(@"<InChI version=""{0}"" auxInfo=""{1}""></InChI>", inchi, auxInfo);
            }
            else if (data.output_format == ChemicalMimeType.InChI)
            {
                IndigoInchi inchi = new IndigoInchi(mol.indigo());
                struct_str = inchi.getInchi(mol);
            }
            else if (data.output_format == ChemicalMimeType.CML)
            {
                struct_str = mol.cml();
            }
            else if (data.output_format == ChemicalMimeType.JSON)
            {
                struct_str = mol.json();
            }

            var result = new ConvertCommandData
            {
                @struct = struct_str,
                format = data.output_format
            };

            return Encoding.UTF8.GetBytes(JsonHelper.Serialize(result));
        }

        /// <summary>
        /// Clear, Layout, Aromatize, Dearomatize and CalculateCip share one shape. Each parses the
        /// text, applies the options and may change the structure in place. Each then returns RXN
        /// text for reactions or MOL text otherwise, labelled with the Mol MIME type in every case.
        /// </summary>
        public static byte[] Clear(LayoutCommandData data)
        {
            IndigoObject mol = GetIndigo(data.@struct, out bool isReact);
            SetIndigoOptions(mol.indigo(), data.options);
            mol.clean2d();
            var result = new ConvertCommandData
            {
                @struct = isReact ? mol.rxnfile() : mol.molfile(),
                format = ChemicalMimeType.Mol
            };
            return Encoding.UTF8.GetBytes(JsonHelper.Serialize(result));
        }
        public static byte[] Layout(LayoutCommandData data)
        {
            IndigoObject mol = GetIndigo(data.@struct, out bool isReact);
            SetIndigoOptions(mol.indigo(), data.options);
            mol.layout();
            var result = new ConvertCommandData
            {
                @struct = isReact ? mol.rxnfile() : mol.molfile(),
                format = ChemicalMimeType.Mol
            };
            return Encoding.UTF8.GetBytes(JsonHelper.Serialize(result));
        }
        public static byte[] Aromatize(AromatizeCommandData data)
        {
            IndigoObject mol = GetIndigo(data.@struct, out bool isReact);
            SetIndigoOptions(mol.indigo(), data.options);
            mol.aromatize();
            var result = new ConvertCommandData
            {
                @struct = isReact ? mol.rxnfile() : mol.molfile(),
                format = ChemicalMimeType.Mol
            };
            return Encoding.UTF8.GetBytes(JsonHelper.Serialize(result));
        }
        public static byte[] Dearomatize(DearomatizeCommandData data)
        {
            IndigoObject mol = GetIndigo(data.@struct, out bool isReact);
            SetIndigoOptions(mol.indigo(), data.options);
            mol.dearomatize();
            var result = new ConvertCommandData
            {
                @struct = isReact ? mol.rxnfile() : mol.molfile(),
                format = ChemicalMimeType.Mol
            };
            return Encoding.UTF8.GetBytes(JsonHelper.Serialize(result));
        }
        /// <summary>
        /// The options go on a bare session, and checkStructure receives the raw text. An empty
        /// types list is sent as an empty string, and types A and B become "A,B". The resulting
        /// text is returned as it is, not wrapped in ConvertCommandData.
        /// </summary>
        public static byte[] Check(CheckCommandData data)
        {
            Indigo indigo = new Indigo();
            SetIndigoOptions(indigo, data.options);
            string types = data.types.Count > 0 ? string.Join(",", data.types) : "";
            return Encoding.UTF8.GetBytes(indigo.checkStructure(data.@struct, types));
        }
        /// <summary>
        /// The request's options are not applied here, and its properties list is not read. A
        /// single molecule gives one value per field; a reaction adds one block per molecule.
        /// </summary>
        public static byte[] Calculate(CalculateCommandData data)
        {
            IndigoObject mol = GetIndigo(data.@struct, out bool isReact);
            string formula = "";
            string mass = "";
            string molecularWeight = "";
            string monoisotopicMass = "";
            string mostAbundantMass = "";

            if (isReact)
            {
                // Every molecule is labelled Reactant, and each block ends in a newline; blocks
                // after the first get one more newline in front. For two molecules, formula
                // becomes "Reactant A\n\nReactant B\n", where A and B are their gross formulas.
                for (int i = 0; i < mol.countMolecules(); i++)
                {
                    IndigoObject item = mol.getMolecule(i);
                    if (i > 0)
                    {
                        formula += "\n";
                        mass += "\n";
                        molecularWeight += "\n";
                        monoisotopicMass += "\n";
                        mostAbundantMass += "\n";
                    }
                    formula += "Reactant " + item.grossFormula() + "\n";
                    mass += "Reactant " + item.massComposition() + "\n";
                    molecularWeight += "Reactant " + item.molecularWeight().ToString() + "\n";
                    monoisotopicMass += "Reactant " + item.monoisotopicMass().ToString() + "\n";
                    mostAbundantMass += "Reactant " + item.mostAbundantMass().ToString() + "\n";
                }
            }
            else
            {
                formula = mol.grossFormula();
                mass = mol.massComposition();
                // double.ToString uses the current culture, so the decimal separator follows the
                // process's culture settings.
                molecularWeight = mol.molecularWeight().ToString();
                monoisotopicMass = mol.monoisotopicMass().ToString();
                mostAbundantMass = mol.mostAbundantMass().ToString();
            }

            var result = new Dictionary<string, string>()
            {
                { "grossFormula", formula },
                { "massComposition", mass },
                { "molecularWeight", molecularWeight },
                { "monoisotopicMass", monoisotopicMass },
                { "mostAbundantMass", mostAbundantMass }
            };

            return Encoding.UTF8.GetBytes(JsonHelper.Serialize(result));
        }
        /// <summary>
        /// Only the request's options act on the structure before it is written out.
        /// </summary>
        public static byte[] CalculateCip(CalculateCipCommandData data)
        {
            IndigoObject mol = GetIndigo(data.@struct, out bool isReact);
            SetIndigoOptions(mol.indigo(), data.options);
            var result = new ConvertCommandData
            {
                @struct = isReact ? mol.rxnfile() : mol.molfile(),
                format = ChemicalMimeType.Mol
            };
            return Encoding.UTF8.GetBytes(JsonHelper.Serialize(result));
        }
        public static byte[] Recognize(byte[] data)
        {

            // Each call takes its own .png and .mol names in the working directory, so calls running
            // at once do not overwrite each other's files, and no earlier run's output is read.
            string root_path = Environment.CurrentDirectory;
            // The tool path is built from the current directory with backslash separators.
            string indigo = Path.Combine(root_path, @"tools\indigo-cano\indigo-cano.exe");
            string name = Guid.NewGuid().ToString("N");
            string param = Path.Combine(root_path, name + ".png");
            string out_in = Path.Combine(root_path, name + ".mol");
            MemoryStream input = new MemoryStream(data);
            FileStream output = new FileStream(param, FileMode.Create);
            input.WriteTo(output);
            input.Close(); output.Close();
            input = null; output = null;
            // The external tool gets 30000 ms. The output file is read afterwards; if the run
            // failed it is missing and reading it throws.
            FileHelper.ExecuteDos(indigo + @" -in " + param + " -out " + out_in, 30000);
            Helper.DeleteFile(param);
            // The tool's output is the raw text read from the .mol file. It goes through the same
            // reaction-or-molecule test as any request.
            string smile = FileHelper.ReaderFileData(out_in);
            Helper.DeleteFile(out_in);

            IndigoObject mol = GetIndigo(smile, out bool isReact);

            // Returns a JSON array of two strings: the tool's text as read, and the SMILES that
            // Indigo writes for it.
            return Encoding.UTF8.GetBytes(JsonHelper.Serialize(new string[] { smile, mol.smiles() }));
        }

    }
}
