/*
 * Numbers service event codes in separate blocks, so related operations share a numeric range:
 * reactions and molecules, printing, Ketcher, Es, system index, and upgrade.
 */
namespace cyvavo.soft.manager.models
{
	public enum VelvilixServicesEventCode
	{
		/// <summary>
		/// Members without a value count on from the one before: GetMolPropertys is 11 through
		/// StReactionReset 18, GetImageBySmiles 21, GetSDF 22, and the Ketcher codes 30 to 38.
		/// </summary>
		GetReactionPropertys = 10,
		GetMolPropertys,
		GetMolFile,
		StProductSave,
		StProductSearch,
		StProductReset,
		StReactionSave,
		StReactionSearch,
		StReactionReset,
		PrintToPdf = 20,
		GetImageBySmiles,
		GetSDF,
		KetcherLayout = 30,
		KetcherClear,
		KetcherCalculate,
		KetcherConvert,
		KetcherDearomatize,
		KetcherAromatize,
		KetcherCheck,
		KetcherCalculateCip,
		KetcherRecognize,
		EsRebuildIndex = 40,
		EsInsert,
		EsBulk,
		EsDelete,
		EsQueryWithDSL,
		EsQueryWithSql,
		/// <summary>
		/// The Es codes run 40 to 45, and this block runs from 120 to CountUserOperateRecord at
		/// 130.
		/// </summary>
		BuildSysIndex = 120,
		InsertSysIndex,
		BulkSysIndex,
		SearchSysIndex,
		DeleteSysIndex,
		InsertSysLog,
		SearchSysLog,
		DeleteAllSysIndex,
		GetSysIndexCount,
		GetSysStatus,
		CountUserOperateRecord,
		GetLogDataBySql = 198,
		GetIndexDataBySql = 199,
		/// <summary>
		/// HardwareUID follows as 201.
		/// </summary>
		Upgrade = 200,
		HardwareUID
	}
}
