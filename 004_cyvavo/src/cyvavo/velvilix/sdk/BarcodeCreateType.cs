/*
 * Chooses barcode generation; Unique is 0, and SameAsLotno is set apart at 20.
 */
namespace cyvavo.velvilix.sdk
{
	public enum BarcodeCreateType
	{
		Unique,
		UniqueFive,
		UniqueSeven,
		SameAsLotno = 20
	}
}
