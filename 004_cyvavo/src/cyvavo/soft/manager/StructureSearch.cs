/*
 * Routes chemical-structure indexing and search between two StructureSearchInstance objects, and
 * builds structure data with the Indigo toolkit. The reaction methods expect info.indexFilePath to
 * hold two paths separated by a newline: first the nanoMaterial index, then the ReactionProduct
 * index. Before delegating, each of them overwrites indexFilePath on the caller's object, and
 * ReactionSearch also overwrites smiles. The other methods parse SMILES through
 * KetcherServices.GetIndigo, whose multi flag picks the per-molecule branch or the single-object
 * branch, and return UTF-8 JSON, PNG, molfile/rxnfile or SDF bytes.
 */
using com.epam.indigo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing;
using cyvavo.orm;
using cyvavo.utilities;
using Newtonsoft.Json;
using cyvavo.soft.manager.models;

namespace cyvavo.soft.manager
{
    public class StructureSearch
    {
        /// <summary>
        /// Product and ReactionProduct are built from the same argument but are separate instances.
        /// The reaction methods use only ReactionProduct.
        /// </summary>
        public static StructureSearchInstance
            Product = new StructureSearchInstance("productIndexInfo");

        private static StructureSearchInstance
            nanoMaterial = new StructureSearchInstance("R");

        private static StructureSearchInstance
            ReactionProduct = new StructureSearchInstance("productIndexInfo");

        public static void ReactionSave(StructureIndex info, int systemId)
        {
            // If indexFilePath has no newline, files has one element and files[1] throws
            // IndexOutOfRangeException.
            var files = info.indexFilePath.Split('\n');
            // A reaction goes to Save on the first index and to Delete on the second, and a
            // molecule goes the other way round. Changing a record's kind therefore moves it
            // across indexes. indexFilePath is left holding the last path used.
            if (KetcherServices.IsReact(info.smiles))
            {
                info.indexFilePath = files[0];
                nanoMaterial.Save(info, systemId);
                info.indexFilePath = files[1];
                ReactionProduct.Delete(info, systemId);
            }
            else
            {
                info.indexFilePath = files[1];
                ReactionProduct.Save(info, systemId);
                info.indexFilePath = files[0];
                nanoMaterial.Delete(info, systemId);
            }
        }

        //同Save，但是Delete操作时不检查是反应式还是分子式
        public static void ReactionReset(StructureIndex info, int systemId)
        {
            // Both indexes are reset with no reaction check, each after indexFilePath is pointed
            // at its own path.
            var files = info.indexFilePath.Split('\n');
            info.indexFilePath = files[0];
            nanoMaterial.Reset(info, systemId);
            info.indexFilePath = files[1];
            ReactionProduct.Reset(info, systemId);
        }


        public static string ReactionSearch(StructureIndex info, int systemId)
        {
            var files = info.indexFilePath.Split('\n');
            var result = "";
            // For a molecule query such as CCO, the product index is searched with CCO, then the
            // first index with ~CCO and with CCO~. The three results are concatenated as text in
            // that order, and info.smiles is left as CCO~. A reaction query searches only the
            // first index.
            if (!KetcherServices.IsReact(info.smiles))
            {
                info.indexFilePath = files[1];
                result += ReactionProduct.Search(info, systemId);
                var searchsmiles = info.smiles;
                info.indexFilePath = files[0];
                info.smiles = "~" + searchsmiles;
                result += nanoMaterial.Search(info, systemId);
                info.smiles = searchsmiles + "~";
                result += nanoMaterial.Search(info, systemId);
            }
            else {
                info.indexFilePath = files[0];
                result = nanoMaterial.Search(info, systemId);
            }

            return result;
        }

        public static byte[] GetMolPropertys(string smiles)
        {
            var indigoObject = KetcherServices.GetIndigo(smiles, out var multi);
            if (multi)
            {
                // For two molecules weighing 46.069 and 18.015, this builds :46.069g/mol<br
                // />:18.015g/mol. The InChI, InChI key and name fields stay empty.
                var weight = "";
                for (int i = 0; i < indigoObject.countMolecules(); i++)
                {
                    var m = indigoObject.getMolecule(i);

                    if (i > 0) weight += "<br />";
                    weight += ":" + m.molecularWeight().ToString("0.000") + "g/mol";
                }
                var json1 = JsonConvert.SerializeObject(new
                {
                    molecularWeight = weight,
                    molecularFormula = indigoObject.grossFormula(),
                    smiles = indigoObject.canonicalSmiles(),
                    inchi = "",
                    inchiKey = "",
                    name = "",
                });
                return System.Text.Encoding.UTF8.GetBytes(json1);
            }
            else {
                // A single structure gets an InChI and an InChI key but no name field. Its
                // monoisotopic mass is the raw number rather than a formatted string.
                var inchif = new IndigoInchi(indigoObject.indigo());
                var inchi = inchif.getInchi(indigoObject);
                var json = JsonConvert.SerializeObject(new
                {
                    molecularWeight = indigoObject.molecularWeight().ToString("0.000"),
                    monoisotopicMass = indigoObject.monoisotopicMass(),
                    molecularFormula = indigoObject.grossFormula(),
                    smiles = indigoObject.canonicalSmiles(),
                    inchi = inchi,
                    inchiKey = inchif.getInchiKey(inchi),
                });
                return System.Text.Encoding.UTF8.GetBytes(json);
            }
        }

        public static byte[] GetReactionPropertys(string smiles)
        {
            // Always returns a JSON array: one entry per molecule when multi is set, otherwise a
            // single entry, each with its own InChI and key.
            var list = new List<object>();
            var indigoObject = KetcherServices.GetIndigo(smiles, out var multi);
            if (multi)
            {
                int count = indigoObject.countMolecules();
                for (int i = 0; i < count; i++)
                {
                    var r = indigoObject.getMolecule(i);
                    var inchif = new IndigoInchi(r.indigo());
                    var inchi = inchif.getInchi(r);
                    var obj = new
                    {
                        molecularWeight = r.molecularWeight().ToString("0.000"),
                        molecularFormula = r.grossFormula(),
                        smiles = r.canonicalSmiles(),
                        inchi = inchi,
                        inchiKey = inchif.getInchiKey(inchi),
                    };
                    list.Add(obj);
                }
            }
            else
            {
                var inchif = new IndigoInchi(indigoObject.indigo());
                var inchi = inchif.getInchi(indigoObject);
                var obj = new
                {
                    molecularWeight = indigoObject.molecularWeight().ToString("0.000"),
                    molecularFormula = indigoObject.grossFormula(),
                    smiles = indigoObject.canonicalSmiles(),
                    inchi = inchi,
                    inchiKey = inchif.getInchiKey(inchi),
                };
                list.Add(obj);
            }
            return System.Text.Encoding.UTF8.GetBytes(JsonHelper.Serialize(list));
        }

        public static byte[] GetImageBySmiles(String json)
        {
            var kv = cyvavo.utilities.JsonHelper.Deserialize<KVMap>(json);
            var smiles = TH.GetString(kv["smiles"]);
            var size = TH.GetInt32(kv["size"]);
            // A size of 0 falls back to a 400 by 400 pixel image.
            if (size == 0) size = 400;

            var jm = KetcherServices.GetIndigo(smiles, out var multi);


            var idr_ = new IndigoRenderer(jm.indigo());
            // These options are set on the Indigo instance behind jm, which the renderer above
            // shares, so they take effect in renderToBitmap below.
            jm.indigo().setOption("render-atom-ids-visible", true);
            jm.indigo().setOption("render-image-size", size, size);
            jm.indigo().setOption("render-background-color", "255,255,255");
            Bitmap image = idr_.renderToBitmap(jm);

            MemoryStream ms1 = new MemoryStream();
            image.Save(ms1, ImageFormat.Png);
            image.Dispose();
            return ms1.ToArray();
        }

        public static byte[] GetMolFile(string smiles)
        {
            var indigo = KetcherServices.GetIndigo(smiles, out var multi);
            // layout computes 2D coordinates before the file is written. multi selects an rxnfile,
            // otherwise a molfile.
            indigo.layout();
            return System.Text.Encoding.UTF8.GetBytes(multi ? indigo.rxnfile() : indigo.molfile());
        }

        public static byte[] CreateSDF(StructureIndex info, int systemId)
        {
            var db = new SqlDBService(info.connectString);
            var config = JsonHelper.Deserialize<ProductSDFConfig>(info.data);
            // Each rid is converted to text, has its single quotes doubled and is wrapped as
            // N'...'. For example, rids 5 and a'b become N'5',N'a''b' inside the IN list.
            var ridList = string.Join(",", config.rids.Select(rid => "N'" + Convert.ToString(rid).Replace("'", "''") + "'"));
            DataTable dt = db.ExcuteSql("select * from [ss_product] where rid in(" + ridList + ")").Tables[0];
            IndigoObject writer = new Indigo().writeBuffer();
            foreach (DataRow r in dt.Rows)
            {
                try
                {
                    // Each row loads its structure column, takes its name from the column named by
                    // config.name, and copies each mapping key column into an SDF property named
                    // by the mapping value. Any exception within a row leaves that row out of the
                    // output.
                    IndigoObject molecule = writer.indigo().loadMolecule(TH.GetString(r["structure"]));
                    molecule.setName(TH.GetString(r[config.name]));

                    foreach (var kv in config.mapping)
                    {
                        molecule.setProperty(kv.Value, TH.ConvertToString(r[kv.Key]));
                    }
                    writer.sdfAppend(molecule);
                }
                catch { }
            }
            // The buffer is read before the writer is closed and disposed.
            var b = writer.toBuffer();
            writer.close();
            writer.dispose();
            return b;
        }

    }
}
