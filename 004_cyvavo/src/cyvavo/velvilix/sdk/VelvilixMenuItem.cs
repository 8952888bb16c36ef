/*
 * Data record for one menu entry: its texts, link, identifier and business types.
 */
namespace cyvavo.velvilix.sdk
{
    public class VelvilixMenuItem
    {
        public string name;
        public string desc;
        public string url;
        public string id;
        public string pyname;
        public VelvilixBussinessType[] buss;
    }
}
