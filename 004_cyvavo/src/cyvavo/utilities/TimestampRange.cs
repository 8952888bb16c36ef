/*
 * Holds an inclusive pair of seconds-since-1970 bounds, tests values against both, and prints both
 * ends as dates through DH.
 */
namespace cyvavo.utilities
{
    public class TimestampRange
    {
        public int start;
        public int end;

        public bool IsMatch(object val)
        {
            if (TH.GetInt32(val) >= start && TH.GetInt32(val) <= end)
                return true;

            return false;
        }

        public override string ToString()
        {
            return DH.TimeSpan2Date(start) + " 至 " + DH.TimeSpan2Date(end);
        }
    }
}
