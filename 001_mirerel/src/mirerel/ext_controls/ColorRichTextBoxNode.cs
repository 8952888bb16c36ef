using System.Collections.Generic;
namespace mirerel.ext_controls
{
    /// <summary>
    /// One &lt;sgcolorN&gt; span found by ColorRichTextBox: its start, length and colour type, and
    /// the spans nested inside it.
    /// </summary>
    public class ColorRichTextBoxNode
    {
        public int s;
        public int length;
        public int type;
        public List<ColorRichTextBoxNode> childs = new List<ColorRichTextBoxNode>();

        /// <summary>
        /// Counts every span nested inside, at any depth.
        /// </summary>
        public int GetChildCount()
        {
            int count = childs.Count;
            foreach (ColorRichTextBoxNode n in childs)
                count = count + n.GetChildCount();
            return count;
        }
    }
}
