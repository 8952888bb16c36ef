using System.Windows.Forms;

namespace sg.ui
{
    /// <summary>
    /// Button that shows ToolTip as its tooltip text.
    /// </summary>
    public class ExtButton : Button
    {
        private System.Windows.Forms.ToolTip tip = new System.Windows.Forms.ToolTip();

        public string ToolTip
        {
            get { return tip.GetToolTip(this); }
            set { tip.SetToolTip(this, value); }
        }
    }
}
