/*
 * Shows text in which spans wrapped in sgcolor tag pairs of types 0, 1 and 2 get green, blue or
 * gray backgrounds with white text. Setting Text parses the raw string into a tree of
 * ColorRichTextBoxNode spans with InitMarkNodes, strips every tag, stores the plain text, then
 * walks the tree with ColorByNodes to color each span. A span's start is first measured in its
 * parent's raw text. It becomes a display position during the walk, which subtracts 21 characters
 * (one 10-character start tag plus one 11-character end tag) for each earlier pair.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
namespace mirerel.ext_controls
{
    public class ColorRichTextBox : RichTextBox
    {
        private IContainer components=null;
        
        public ColorRichTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// True when mark occurs in str at index s; an s at or past the end, or a mark that would
        /// overrun str, gives false instead of throwing, so any index can be probed.
        /// </summary>
        public bool StrMatch(string str,string mark,int s)
        {
            if (s >= str.Length || s + mark.Length > str.Length)
                return false;
            for (int i = 0; i < mark.Length; i++)
            {
                if (mark[i] != str[s + i])
                    return false;
            }
            return true;
        }

        public void InitMarkNodes(string str,ColorRichTextBoxNode node)
        {
            for (int i = 0; i < str.Length; i++)
            {
                int[] types = new int[]{0,1,2};
                foreach (int t in types)
                {
                    string startMark = "<sgcolor" + t + ">";
                    string endMark = "</sgcolor" + t + ">";
                    if (StrMatch(str, startMark, i))
                    {
                        int tmpI = i;
                        // Skips the 10-character start tag so i points at the span's first inner
                        // character.
                        i = i + 10;
                        string tmpStr = "";
                        // Without a closing tag the span runs to the end of str.
                        while (i < str.Length && !StrMatch(str, endMark, i))
                        {
                            tmpStr = tmpStr + str[i];
                            i++;
                        }
                        ColorRichTextBoxNode tmpNode = new ColorRichTextBoxNode();
                        // The start tag's index within str, the parent's raw inner text, not yet a
                        // display position.
                        tmpNode.s = tmpI;
                        tmpNode.length = tmpStr.Length;
                        tmpNode.type = t;
                        i = i + 10; // the loop's i++ steps past the closing tag's last character
                        node.childs.Add(tmpNode);
                        // The recursion records nested pairs as children of tmpNode, measured
                        // within its inner text, and trims tmpNode.length by 21 per nested pair.
                        InitMarkNodes(tmpStr, tmpNode);
                        // The child's tags and every pair nested inside it are not shown.
                        node.length = node.length - 21 * (tmpNode.GetChildCount() + 1);
                        // Only one tag type can match at one index, so the remaining types are not
                        // tried.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adding the parent's start, less 21 for each tag pair before the child inside the parent,
        /// turns a child start into a position in the displayed text. Spans of zero or negative
        /// length are skipped along with their children.
        /// </summary>
        public void ColorByNodes(ColorRichTextBoxNode node,ref int hasPaint)
        {
            if (node.length > 0)
            {
                // Select indexes the displayed text, so this relies on the Text setter having
                // already stored the stripped string.
                this.Select(node.s, node.length);
                if (node.type == 0)
                {
                    this.SelectionBackColor = Color.Green;
                    this.SelectionColor = Color.White;
                }
                else if (node.type == 1)
                {
                    this.SelectionBackColor = Color.Blue;
                    this.SelectionColor = Color.White;
                }
                else
                {
                    this.SelectionBackColor = Color.Gray;
                    this.SelectionColor = Color.White;
                }
                hasPaint = hasPaint + 1;
                int allReduceS = 0;
                foreach (ColorRichTextBoxNode n in node.childs)
                {
                    n.s = n.s + node.s - allReduceS*21;
                    ColorByNodes(n, ref hasPaint);
                    // Counting the child's own pair and those nested in it keeps later siblings
                    // aligned.
                    allReduceS = allReduceS + n.GetChildCount() + 1;
                }
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // The tree is built from the raw value, before stripping, because node positions
                // are measured in it.
                ColorRichTextBoxNode rootNode = new ColorRichTextBoxNode();
                InitMarkNodes(value, rootNode);
                int[] types = new int[]{0,1,2};
                string tmpValue=value;
                foreach (int t in types)
                {
                    string startMark = "<sgcolor" + t + ">";
                    string endMark = "</sgcolor" + t + ">";
                    // Replace removes every tag of these types, including unpaired ones.
                    tmpValue = tmpValue.Replace(startMark, "");
                    tmpValue = tmpValue.Replace(endMark, "");
                }
                base.Text = tmpValue;
                int hasPaint = 0;
                int allReduceS = 0;
                foreach (ColorRichTextBoxNode n in rootNode.childs)
                {
                    // Example: in "x<sgcolor1>ab</sgcolor1>y<sgcolor2>c</sgcolor2>" the second
                    // span starts at raw index 25; with allReduceS at 1 after the first pair it
                    // becomes 25 - 21 = 4, the index of c in "xabyc".
                    n.s = n.s - allReduceS*21;
                    ColorByNodes(n, ref hasPaint);
                    allReduceS = allReduceS + n.GetChildCount() + 1;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
