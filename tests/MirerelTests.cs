/*
 * Checks two custom WinForms controls. ColorRichTextBox is given markup with sgcolor tags, and
 * Painted reads back, one character at a time through the selection, which shown characters came
 * out white. The cases are plain, unclosed, adjacent and nested spans. ExtTextBox is placed on a
 * shown form to check when its hint label lb is visible.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using mirerel.ext_controls;
using sg.ui;
using Xunit;

namespace tests
{
    public class MirerelTests
    {
        // Shows the markup and gives '+' for each shown character painted white (every span's text
        // colour), '-' for the rest. The last character is left out: Mono reports it in the colour
        // of the one before.
        private static string Painted(string markup, out string text)
        {
            var box = new ColorRichTextBox();
            box.Text = markup;
            text = box.Text;
            // i counts shown characters, so tags take no positions; selecting one character and
            // reading SelectionColor gives that character's colour.
            return new string(text.Take(text.Length - 1).Select((c, i) =>
            {
                box.Select(i, 1);
                return box.SelectionColor.ToArgb() == Color.White.ToArgb() ? '+' : '-';
            }).ToArray());
        }

        [Fact]
        public void ColorRichTextBoxStripsTheTagsAndPaintsTheSpan()
        {
            // cd is painted and ab and e are not; f is the dropped last character.
            Assert.Equal("--++-", Painted("ab<sgcolor1>cd</sgcolor1>ef", out string text));
            Assert.Equal("abcdef", text);
        }

        [Fact]
        public void ColorRichTextBoxPaintsAnUnclosedSpanToTheEnd()
        {
            // The unclosed span paints c and d through to the end; e is the dropped last
            // character.
            Assert.Equal("--++", Painted("ab<sgcolor1>cde", out string text));
            Assert.Equal("abcde", text);
        }

        [Fact]
        public void ColorRichTextBoxPaintsTwoSpansSideBySide()
        {
            // Both b and c are painted; closing the first span does not stop the second from
            // painting.
            Assert.Equal("-++", Painted("a<sgcolor1>b</sgcolor1><sgcolor2>c</sgcolor2>d", out _));
        }

        [Fact]
        public void ColorRichTextBoxShiftsASecondChildBackForTheTagsBeforeIt()
        {
            // "d" lies 24 characters into its parent's markup; unshifted it would paint the 25th
            // shown character.
            string painted = Painted("<sgcolor0>a<sgcolor1>b</sgcolor1>c<sgcolor2>d</sgcolor2></sgcolor0>" + new string('.', 22), out _);
            // a to d are all painted and none of the 21 dots after them.
            Assert.Equal("++++" + new string('-', 21), painted);
        }

        [Fact]
        public void ColorRichTextBoxPaintsASpanNestedTwoDeepOnlyOverItsText()
        {
            string painted = Painted("<sgcolor0>a<sgcolor1>b<sgcolor2>c</sgcolor2>d</sgcolor1>e</sgcolor0>" + new string('.', 30), out _);
            // a to e are all painted, and the dots are not.
            Assert.Equal("+++++" + new string('-', 29), painted);
        }

        [Fact]
        public void ExtTextBoxHidesItsHintWhileEnteredOrFilled()
        {
            using (var form = new Form())
            {
                var other = new TextBox();
                var box = new ExtTextBox { WaterText = "hint" };
                form.Controls.Add(other);
                form.Controls.Add(box);
                form.Show();
                Assert.True(box.lb.Visible);
                // Focus on the inner input hides the hint. Moving focus to the other box brings it
                // back while the box is empty.
                box.input.Select();
                Assert.False(box.lb.Visible);
                other.Select();
                Assert.True(box.lb.Visible);
                // Once text is set, the hint stays hidden even without focus.
                box.Text = "x";
                Assert.False(box.lb.Visible);
            }
        }
    }
}
