using System.Drawing;
namespace mirerel.ext_controls.Properties
{
    /// <summary>
    /// Images embedded from 001_mirerel/Resources. The art is missing: each is a blank
    /// placeholder of the size it is drawn at.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap btn_max { get { return new Bitmap(typeof(Resources), "btn_max.png"); } }
        internal static Bitmap btn_min { get { return new Bitmap(typeof(Resources), "btn_min.png"); } }
        internal static Bitmap btn_close { get { return new Bitmap(typeof(Resources), "btn_close.png"); } }
        internal static Bitmap shadow2 { get { return new Bitmap(typeof(Resources), "shadow2.png"); } }
    }
}
