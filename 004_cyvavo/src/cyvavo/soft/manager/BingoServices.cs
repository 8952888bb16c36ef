/*
 * Keeps one Bingo chemical search index per system id and stores, removes and searches structures
 * given as SMILES text. Each index lives in a directory on disk. StructureSearchInstance caches
 * every opened index in a list. GetInstance creates the index files when the directory is missing
 * or empty and loads them otherwise. Save, Delete and Search all go through GetInstance, so the
 * first call for a system id opens its index. The instance's type string sets once whether its
 * indexes, loads and queries handle reactions ("R") or molecules (any other value). Reset closes
 * the cached index and deletes its directory, so the next call builds an empty one.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using cyvavo.utilities;
using com.epam.indigo;
using cyvavo.soft.manager.models;

namespace cyvavo.soft.manager
{
    public class StructureSearchIndex
    {
        public int systemId;
        public Bingo index;
        public bool isRebuilding = false;
    }

    public class StructureSearchInstance
    {
        /// <summary>
        /// One Indigo session, shared by every index this instance opens and every structure it
        /// parses.
        /// </summary>
        private Indigo indigo;
        private List<StructureSearchIndex> indexes;
        private string type;
        public StructureSearchInstance(string _type)
        {
            indexes = new List<StructureSearchIndex>();
            type = _type;
            indigo = new Indigo();
        }
        public StructureSearchIndex GetInstance(StructureIndex info, int systemId)
        {
            var item = indexes.Find(t => t.systemId == systemId);
            if (item == null)
            {
                StructureSearchIndex instance = new StructureSearchIndex();
                if (!Directory.Exists(info.indexFilePath) || Directory.GetFiles(info.indexFilePath).Length < 1)
                {
                    // An empty directory counts as absent, so a leftover empty folder gets a fresh
                    // index of the kind chosen by type.
                    instance.index = Bingo.createDatabaseFile(indigo, info.indexFilePath, type == "R" ? "reaction" : "molecule", "");
                }
                else instance.index = Bingo.loadDatabaseFile(indigo, info.indexFilePath, "");
                instance.systemId = systemId;
                indexes.Add(instance);
                return instance;
            }
            else return item;
        }

        public void Reset(StructureIndex info, int systemId)
        {
            var item = indexes.Find(t => t.systemId == systemId);
            if (item != null)
            {
                item.index.close();
                indexes.Remove(item);
            }
            // This step runs even when no index was cached, so files of an index this instance
            // never opened are still wiped.
            if (Directory.Exists(info.indexFilePath))
            {
                Directory.Delete(info.indexFilePath, true);
            }
        }

        public void Save(StructureIndex info, int systemId)
        {
            var structure = GetInstance(info, systemId);
            //首先删除旧记录
            try
            {
                // Any exception from the delete is swallowed so the insert below still runs. With
                // empty smiles, the call only removes the record.
                structure.index.delete(info.productRID);
            }
            catch
            {
            }
            if (!string.IsNullOrEmpty(info.smiles))
            {
                if (type == "R")
                {
                    IndigoObject r = indigo.loadReaction(info.smiles);
                    structure.index.insert(r, info.productRID);
                }
                else
                {
                    IndigoObject m = indigo.loadMolecule(info.smiles);
                    structure.index.insert(m, info.productRID);
                }
            }
        }

        public void Delete(StructureIndex info, int systemId)
        {
            var structure = GetInstance(info, systemId);
            //首先删除旧记录
            try
            {
                structure.index.delete(info.productRID);
            }
            catch
            {
            }
        }
        private IndigoObject _loadQuery(string b)
        {
            if (type == "R")
            {
                return indigo.loadQueryReaction(b);
            }
            else return indigo.loadQueryMolecule(b);
        }
        private IndigoObject _load(string b)
        {
            if (type == "R")
                return indigo.loadReaction(b);
            else return indigo.loadMolecule(b);
        }
        public string Search(StructureIndex info, int systemId)
        {
            var structure = GetInstance(info, systemId);
            BingoObject result = null;

            // An unknown searchType leaves result null, and the method returns an empty string.
            if (info.searchType == "Sub")
            {//Sub结构搜索
                result = structure.index.searchSub(_loadQuery(info.smiles));
            }
            else if (info.searchType == "Sim")
            {
                // Keeps hits whose similarity lies between similarMin and 1.
                result = structure.index.searchSim(_load(info.smiles), info.similarMin, 1f);
            }
            else if (info.searchType == "Exa")
            {
                result = structure.index.searchExact(_load(info.smiles));
            }

            string productRIDStr = "";
            int index = 0;

            if (result != null)
            {
                while (result.next())
                {
                    index++;
                    // Each id is prefixed with a comma, so hits 12 and 37 give ",12,37". The count
                    // is checked after the append, so at most 501 ids get through.
                    productRIDStr += "," + result.getCurrentId();
                    if (index > 500)
                    {
                        break;
                    }
                }
                result.close();
                result.Dispose();
            }
            return productRIDStr;
        }
    }
}
