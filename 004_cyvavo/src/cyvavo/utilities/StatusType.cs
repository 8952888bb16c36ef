/*
 * Holds short status codes as string constants, which are compiled into the code that reads them.
 */
namespace cyvavo.utilities
{
	public static class StatusType
	{
		/// <summary>
		/// The Add variants put the plus sign before another code, so AddDraft is the plus sign
		/// followed by D.
		/// </summary>
		public const string Add = "+";

		public const string AddDL = "+DL";

		public const string AddDraft = "+D";

		/// <summary>
		/// All and Empty are different values, because Empty holds one space character, so string
		/// comparisons keep them apart.
		/// </summary>
		public const string All = "";

		public const string Approve = "W";

		public const string Close = "C";

		public const string Draft = "D";

		public const string DS = "DS";

		public const string DLC = "DLC";

		public const string DLCS = "DLCS";

		public const string Empty = " ";

		public const string Expired = "E";

		public const string Hedging = "A";

		public const string Locking = "L";

		public const string No = "N";

		public const string Open = "O";

		public const string Refuse = "R";

		public const string Scrapped = "S";

		public const string Yes = "Y";
	}
}
