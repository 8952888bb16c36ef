/*
 * Covers the data layer and API packs: DQ builds SELECT text for paging, TOP and SUM; Schema
 * builds primary-key conditions; Field tracks changes; TableBase loads rows from a DataTable; and
 * SubtreeEvaluator folds captured values in expression trees. OrmRow supplies a table name and a
 * two-column key to these checks. No database is configured, so the tests compare the SQL or the
 * exception instead of running a query. APIDataPack tests sign, ship, alter and age a pack and
 * read the status set by APIDataPackValidate. The menu tests check the group order and the ids of
 * VelvilixMenu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using cyvavo.orm;
using cyvavo.orm.Lambda;
using cyvavo.soft.manager.models;
using cyvavo.utilities;
using cyvavo.velvilix.sdk;
using Xunit;

namespace CyvavoTests;

public class OrmRow : TableBase
{
    /// <summary>
    /// The key names Code, which is not a property, so the key condition is read from Record fields
    /// and not from properties.
    /// </summary>
    public OrmRow() { Schema = new Schema { TableName = "T_Row", PrimaryKeys = new[] { "Id", "Code" } }; }
    public int Id { get; set; }
    public int? NId { get; set; }
    public string Name { get; set; }
}

public class CyvavoOrmTests
{
    [Fact]
    public void DQ_GetSql_TopConditionOrder()
    {
        var q = new DQ<OrmRow> { icount = 5, condition = "Id=@p0", orderBy = "Id Asc" };
        // The double space before "*" is part of the built text and must match exactly.
        Assert.Equal("SELECT TOP 5  * FROM T_Row WHERE Id=@p0 ORDER BY Id Asc", q.GetSql());
    }

    [Theory]
    [InlineData(false, null, "SELECT  * FROM T_Row")]
    [InlineData(true, null, "With Main as (SELECT  ROW_NUMBER() OVER(ORDER BY CreateDate DESC) AS Row,* FROM T_Row) Select * from Main where Row>10 And Row<=15")]
    [InlineData(true, "Id Desc", "With Main as (SELECT  ROW_NUMBER() OVER(ORDER BY Id Desc) AS Row,* FROM T_Row) Select * from Main where Row>10 And Row<=15")]
    public void DQ_GetSql_Paging(bool page, string orderBy, string expected)
    {
        var q = new DQ<OrmRow> { orderBy = orderBy };
        // Limit(5, 10) asks for rows 11 to 15, hence Row>10 And Row<=15. With no orderBy, the row
        // numbering falls back to CreateDate DESC.
        if (page) q.Limit(5, 10);
        Assert.Equal(expected, q.GetSql());
        // A second call gives the same text, so GetSql does not wrap or extend its state each time
        // it is called.
        Assert.Equal(expected, q.GetSql());
    }

    // DB.Data is not set here, so the calls stop after their SQL is built.
    [Fact]
    public void DQ_Scalar_ClosesSum()
    {
        var q = new DQ<OrmRow> { fields = "Id" };
        // Scalar builds its SQL and then fails on the missing database connection.
        Assert.Throws<NullReferenceException>(() => q.Scalar<int>());
        // After the failed Scalar the field list reads SUM(Id), so Scalar rewrites fields before
        // it reaches the database.
        Assert.Equal("SELECT  SUM(Id) FROM T_Row", q.GetSql());
    }

    [Fact]
    public void DU_Delete_EmptyRecordIsRefused()
    {
        // A record with no fields set has no key to delete by and is refused with a
        // WarningException.
        Assert.Throws<WarningException>(() => new DU<OrmRow>(new OrmRow()).Delete());
    }

    [Fact]
    public void StringHelper_PageAndTotalSql()
    {
        const string page = "select * from (select * from (select ROW_NUMBER() over (order by LSEditDate desc) as id, a from t)as temptable) temp where temp.id between ";
        // Page 2 of size 10 covers rows 11 to 20. Without page numbers, the text keeps @P{0} and
        // @P{1} placeholders for string.Format.
        Assert.Equal(page + "11 and 20", StringHelper.GetPageSql("select a from t", 2, 10));
        Assert.Equal(page + "@P{0} and @P{1}", StringHelper.GetPageSql("select a from t"));
        // The ORDER BY is dropped and the select list becomes a count.
        Assert.Equal("select count(*) as icount from t", StringHelper.GetTotalSql("select a from t order by a", true));
    }

    // Field(string) used to drop its name, so the key's value was never found.
    [Fact]
    public void Schema_GetPrimaryCondition_AndsKeysAddsMissingParams()
    {
        var row = new OrmRow();
        row.Record.Add(new Field("Id") { newValue = 7 });
        // The Detached state carries "A" as the field's value, whereas Id has only a new value of
        // 7.
        row.Record.Add(new Field("Code", "A", FieldState.Detached));
        var existing = new SqlParameter("Code", "kept");
        var parms = new List<SqlParameter> { existing };
        // Both key columns are joined with AND as named parameters.
        Assert.Equal("Id=@Id AND Code=@Code", row.Schema.GetPrimaryCondition(row, parms));
        // Only Id is added, because a parameter named Code already exists.
        Assert.Equal(2, parms.Count);
        Assert.Equal(7, parms.Single(p => p.ParameterName == "Id").Value);
        // The existing Code parameter is the same instance, not a copy, and its value "kept" is
        // left as it was.
        Assert.Same(existing, parms.Single(p => p.ParameterName == "Code"));
    }

    // HasChange used to compare boxed references.
    [Fact]
    public void Field_HasChange_ComparesValues()
    {
        var f = new Field("Qty", 5, FieldState.Detached);
        f.newValue = 5;
        // A new value of 5 equals the stored 5 even though each is boxed separately, so no change
        // is reported.
        Assert.False(f.HasChange);
        f.newValue = 6;
        Assert.True(f.HasChange);
    }

    [Fact]
    public void TableBase_CreateFromTable_UpdateFieldsKeepsNamed()
    {
        var dt = new DataTable();
        dt.Columns.Add("Id", typeof(int));
        dt.Columns.Add("Name", typeof(string));
        var row = new OrmRow();
        // A table with columns and no rows leaves Record empty.
        row.Create(dt);
        Assert.Empty(row.Record);
        dt.Rows.Add(3, "n");
        row.Create(dt);
        Assert.Equal(3, row.GetColumnValue("Id"));
        // Keeps just the named fields, so Id leaves Record and reads back as null.
        row.UpdateFields(new[] { "Name" });
        Assert.Equal(new[] { "Name" }, row.Record.Select(f => f.ColumnName));
        Assert.Null(row.GetColumnValue("Id"));
    }

    [Fact]
    public void HiddenStrings_StopLambdaSqlAndUpgrade()
    {
        // Both the lambda Where and the JaltetoUpgrade constructor throw KeyNotFoundException, and
        // the test checks only that each message carries its number.
        var where = Assert.Throws<KeyNotFoundException>(() => new DQ<OrmRow>().Where(r => r.Id == 1));
        Assert.Contains("34110", where.Message);
        var up = Assert.Throws<KeyNotFoundException>(() => new JaltetoUpgrade());
        Assert.Contains("36182", up.Message);
    }

    /// <summary>
    /// Runs SubtreeEvaluator with CanBeEvaluatedLocally as its test, so any subtree that does not
    /// depend on the lambda parameter is computed now and replaced by a constant.
    /// </summary>
    static Expression Prepare<T>(Expression<T> e) =>
        new SubtreeEvaluator(SubtreeEvaluator.CanBeEvaluatedLocally).Eval(e);

    [Fact]
    public void SubtreeEvaluator_FoldsCapturedValues()
    {
        int k = 5;
        var body = (BinaryExpression)((LambdaExpression)Prepare<Func<OrmRow, bool>>(r => r.Id == k + 1)).Body;
        // The captured k plus 1 is folded to the constant 6, while r.Id stays a member access on
        // the parameter.
        Assert.Equal(6, ((ConstantExpression)body.Right).Value);
        Assert.IsAssignableFrom<ParameterExpression>(((MemberExpression)body.Left).Expression);
    }

    [Fact]
    public void SubtreeEvaluator_BodyWithoutParameterBecomesConstant()
    {
        int k = 5;
        var lambda = (LambdaExpression)Prepare<Func<OrmRow, bool>>(r => k > 3);
        // The body does not use r, so it folds completely to true, and the lambda keeps its one
        // parameter.
        Assert.True((bool)((ConstantExpression)lambda.Body).Value);
        Assert.Single(lambda.Parameters);
    }

    [Fact]
    public void SubtreeEvaluator_ConstantKeepsConvertedType()
    {
        int k = 5;
        // Comparing int? with int compiles to Convert(k). The folded constant must stay typed int?
        // so the equality node stays valid.
        var body = (BinaryExpression)((LambdaExpression)Prepare<Func<OrmRow, bool>>(r => r.NId == k)).Body;
        var right = (ConstantExpression)body.Right;
        Assert.Equal(typeof(int?), right.Type);
        Assert.Equal(5, right.Value);
    }
}

public class CyvavoApiPackTests
{
    /// <summary>
    /// A 16-character key. APIDataPackEncryptKey is static, so each test sets it before building a
    /// pack.
    /// </summary>
    const string Key = "0123456789abcdef";

    [Fact]
    public void APIDataPack_SignedPackPassesAfterTransport()
    {
        APIDataPackValidate.APIDataPackEncryptKey = Key;
        var sent = new APIDataPack("payload", "openid-1");
        // A JSON round trip stands in for transport, and the signature set in the constructor must
        // still verify afterwards.
        var got = JsonHelper.Deserialize<APIDataPack>(JsonHelper.Serialize(sent));
        Assert.True(new APIDataPackValidate().Validate(got));
        Assert.Equal(APIStateCode.Success, got.status);
    }

    [Fact]
    public void APIDataPack_TamperedDataFails()
    {
        APIDataPackValidate.APIDataPackEncryptKey = Key;
        var pack = new APIDataPack("payload", "openid-1");
        // Changing data after signing makes the signature stop matching.
        pack.data = "payload2";
        Assert.False(new APIDataPackValidate().Validate(pack));
        Assert.Equal(APIStateCode.AuthPackIsNotValidate, pack.status);
    }

    [Fact]
    public void APIDataPack_OlderThanADayExpires()
    {
        APIDataPackValidate.APIDataPackEncryptKey = Key;
        var v = new APIDataPackValidate();
        // The third argument is a timestamp one day and 60 seconds before now, in the seconds used
        // by Date2TimeSpan, so the pack is just past the one-day limit.
        var pack = new APIDataPack("payload", "openid-1", v.Date2TimeSpan(DateTime.Now) - 86400 - 60);
        Assert.False(v.Validate(pack));
        Assert.Equal(APIStateCode.AuthPackIsExpired, pack.status);
    }
}

public class CyvavoMenuTests
{
    [Fact]
    public void VelvilixMenu_GetAll_GroupsAndEntries()
    {
        var all = VelvilixMenu.GetAll();
        // Group ids come in a fixed order, from sales to site.
        Assert.Equal(new[] { MainModel.REQUEST_SALE_ID, MainModel.REQUEST_BUY_ID, MainModel.REQUEST_IM_ID,
            MainModel.REQUEST_FINANCE_ID, MainModel.REQUEST_HR_ID, MainModel.REQUEST_DM_ID, MainModel.REQUEST_EM_ID,
            MainModel.REQUEST_BASERECORD_ID, MainModel.REQUEST_SETTING_ID, MainModel.REQUEST_SITE_ID }, all.Select(g => g.id));
        VelvilixMenuItem ask = all[0].menus[0];
        Assert.Equal(MainModel.REQUEST_ORDER_KEY_ASK_GRP, ask.name);
        Assert.Equal(MainModel.REQUEST_WORKFLOW_ASK_URL, ask.url);
        // The first entry of the sales group has id "201" and a single business type.
        Assert.Equal("201", ask.id);
        Assert.Equal(new[] { VelvilixBussinessType.CAAsk }, ask.buss);
    }

    // The HR group used to carry VelvilixModule.Fm.
    [Fact]
    public void VelvilixMenu_GetAll_EachGroupHasItsModule()
    {
        // The setting group carries VelvilixModule.None.
        Assert.Equal(new[] { VelvilixModule.Sale, VelvilixModule.Buy, VelvilixModule.Im, VelvilixModule.Fm,
            VelvilixModule.Hr, VelvilixModule.Dm, VelvilixModule.Em, VelvilixModule.Baserecord,
            VelvilixModule.None, VelvilixModule.Site }, VelvilixMenu.GetAll().Select(g => g.mod).ToArray());
    }

    [Theory]
    [InlineData(false, false, MainModel.REQUEST_EM_ID, 7)]
    [InlineData(true, true, MainModel.REQUEST_SITE_ID, 6)]
    [InlineData(true, false, MainModel.REQUEST_IM_ID, 3)]
    public void VelvilixMenu_SettingGroupsOptional(bool lite, bool includeSetting, string lastId, int count)
    {
        // Without settings, GetAll gives 7 groups ending at EM. With settings, GetLiteAll gives 6
        // ending at Site, and without them 3 ending at IM.
        var list = lite ? VelvilixMenu.GetLiteAll(includeSetting) : VelvilixMenu.GetAll(includeSetting);
        Assert.Equal(count, list.Count);
        Assert.Equal(lastId, list.Last().id);
    }

    [Fact]
    public void VelvilixMenu_SharedTypeEntriesTakeExplicitIds()
    {
        var groups = VelvilixMenu.GetAll();
        var buy = groups.Single(g => g.id == MainModel.REQUEST_BUY_ID).menus;
        // Two purchase entries share SPOrder, so their ids are set explicitly ("406" and the
        // production id) and do not clash.
        Assert.Equal(new[] { "406", MainModel.REQUEST_BUY_ORDER_PRODUCTION_ID },
            buy.Where(m => m.buss.Contains(VelvilixBussinessType.SPOrder)).Select(m => m.id));
        var im = groups.Single(g => g.id == MainModel.REQUEST_IM_ID).menus;
        // No IM entry repeats another's id.
        Assert.Equal(im.Count, im.Select(m => m.id).Distinct().Count());
    }
}
