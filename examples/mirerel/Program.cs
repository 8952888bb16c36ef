// Puts each mirerel control on one form. ExtDatePicker is left out: it paints its border through
// user32's GetWindowDC, which Mono does not have.
using System;
using System.Drawing;
using System.Windows.Forms;
using mirerel.ext_controls;
using sg.ui;

namespace MirerelExample
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            var form = new Form { Text = "mirerel controls", ClientSize = new Size(700, 500) };

            // Mono paints the spans' white text but not their back colour, hence the grey box.
            var rich = new ColorRichTextBox { Location = new Point(10, 10), Size = new Size(330, 70), BackColor = Color.DarkGray };
            form.Controls.Add(rich);
            // Set once the box has its handle: under Mono, colours set before the handle exists are lost.
            form.Shown += (s, e) =>
            {
                rich.Text = "plain <sgcolor0>green</sgcolor0> <sgcolor1>blue <sgcolor2>gray</sgcolor2> blue</sgcolor1> plain";
                rich.Select(0, 0);
            };

            form.Controls.Add(new ExtTextBox { Location = new Point(10, 90), Size = new Size(330, 30), WaterText = "type a name (hint)",
                BottomBorderColor = Color.Gainsboro });
            form.Controls.Add(new ExtTextBox { Location = new Point(10, 130), Size = new Size(330, 30), WaterText = "type a name",
                FieldText = "Name", FieldLabelWidth = 60, BottomBorderColor = Color.Gainsboro, Text = "Ada (hint hidden)" });

            var panel = new ExtPanel { Location = new Point(360, 10), Size = new Size(330, 150), BackColor = Color.White,
                BorderColor = Color.SteelBlue, BorderTop = 1, BorderLeft = 4, BorderRight = 1, BorderBottom = 8, BorderBottomColor = Color.OrangeRed };
            panel.Controls.Add(new Label { Text = "ExtPanel: borders top 1, left 4, right 1, bottom 8 in its own colour",
                Location = new Point(12, 12), Size = new Size(300, 40) });
            form.Controls.Add(panel);

            // Named ms_tool_panel because its close button removes the form's control of that name.
            var tool = new ToolPanel { Name = "ms_tool_panel", Location = new Point(10, 175), Size = new Size(460, 300) };
            tool.ToolTitle = "ToolPanel: drag the title, min / max / close";
            var hosted = new Form { BackColor = Color.Honeydew };
            hosted.Controls.Add(new Label { Text = "A small form hosted in the ToolPanel.", AutoSize = true, Location = new Point(10, 10) });
            tool.ToolContent = hosted;
            form.Controls.Add(tool);
            tool.BringToFront();

            Application.Run(form);
        }
    }
}
