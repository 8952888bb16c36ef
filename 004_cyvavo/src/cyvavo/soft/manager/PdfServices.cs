/*
 * Declares the MIME type strings that select Convert's output format. Also declares the request
 * types that carry structure text and Indigo options into the KetcherServices methods.
 */
using System.Collections.Generic;

namespace cyvavo.soft.manager
{
    /// <summary>
    /// Convert compares these constants with output_format by exact string match, so a request must
    /// send these strings character for character.
    /// </summary>
    public class ChemicalMimeType
    {
        public const string Mol = "chemical/x-mdl-molfile";
        public const string Rxn = "chemical/x-mdl-rxnfile";
        public const string DaylightSmiles = "chemical/x-daylight-smiles";
        public const string ExtendedSmiles = "chemical/x-chemaxon-cxsmiles";
        public const string DaylightSmarts = "chemical/x-daylight-smarts";
        public const string InChI = "chemical/x-inchi";
        public const string InChIAuxInfo = "chemical/x-inchi-aux";
        public const string CML = "chemical/x-cml";
        public const string JSON = "application/json";
    }
    #region classs

    /// <summary>
    /// types starts as an empty list, so Check can read Count without a null test. Joined with
    /// commas, it names the checks to run.
    /// </summary>
    public class CheckCommandData : CommandData
    {
        public List<string> types;
        public string @struct;
        public CheckCommandData()
        {
            types = new List<string>();
        }
    }
    public class CommandData
    {
        /// <summary>
        /// Every value is turned into text with ToString before it reaches Indigo. So this
        /// dictionary must not be null or hold null values when it is passed to a method that
        /// applies options.
        /// </summary>
        public Dictionary<string, object> options;
    }

    /// <summary>
    /// Serves both as a request, read through struct and output_format, and as the reply, where
    /// format echoes the requested format.
    /// </summary>
    public class ConvertCommandData : CommandData
    {
        public string @struct;
        public string format;
        public string output_format;
    }
    public class GenerateImageCommandData : CommandData
    {
        public string @struct;
        public string outputFormat;
    }

    public class LayoutCommandData : CommandData
    {
        public string @struct;
    }

    public class CleanCommandData : CommandData
    {
        public string @struct;
    }

    public class AromatizeCommandData : CommandData
    {
        public string @struct;
    }

    public class DearomatizeCommandData : CommandData
    {
        public string @struct;
    }

    public class CalculateCipCommandData : CommandData
    {
        public string @struct;
    }

    public class CalculateCommandData : CommandData
    {
        public string @struct;
        public List<string> properties;
        public CalculateCommandData()
        {
            properties = new List<string>();
        }
    }

    public class AutomapCommandData : CommandData
    {
        public string @struct;
        public string mode;
    }
    #endregion
}
