/*
 * Builds the application's navigation tree. Each VelvilixMenu is a top-level group tied to a
 * VelvilixModule, and it holds an ordered list of VelvilixMenuItem entries; each entry carries a
 * name, url, description, id and the business types it stands for. Entries are appended through
 * two Add overloads: one derives the entry id from a single business type's integer value, the
 * other takes an explicit id and any number of business types. GetAll and GetLiteAll build a new
 * list of groups on every call, drawing ids, labels, urls and descriptions from MainModel
 * constants; GetLiteAll produces fewer groups and moves some entries between them. Their
 * includeSetting flag decides whether the trailing base-record, setting and site groups are
 * appended.
 */
using System.Collections.Generic;

namespace cyvavo.velvilix.sdk
{
    /// <summary>
    /// A menu group: identity (id, grp, url, mod) plus the child entries in the order they were
    /// added.
    /// </summary>
    public class VelvilixMenu
    {
        /// <summary>
        /// Both constructors create this list empty, so Add can append without a null check. The
        /// order of Add calls is the display order a caller gets back. Being a public field, it can
        /// still be replaced or set to null by outside code.
        /// </summary>
        public List<VelvilixMenuItem> menus;

        /// <summary>
        /// Group label; the static builders fill it from MainModel constants ending in _GRP.
        /// </summary>
        public string grp;

        /// <summary>
        /// The module this group belongs to. The settings group in both builders uses
        /// VelvilixModule.None rather than a dedicated module.
        /// </summary>
        public VelvilixModule mod;
        public string id;

        /// <summary>
        /// Group-level url. The builders pass an empty string for the dm, statistics, baserecord,
        /// setting and site groups, so callers cannot expect every group to carry a link.
        /// </summary>
        public string url;

        /// <summary>
        /// Leaves id, grp and url null and mod at the enum's zero value; only the item list is
        /// prepared.
        /// </summary>
        public VelvilixMenu()
        {
            this.menus = new List<VelvilixMenuItem>();
        }
        /// <summary>
        /// Sets all four identity fields in one step; this is the form GetAll and GetLiteAll use
        /// for every group.
        /// </summary>
        public VelvilixMenu(string _id, string _grp, string _url, VelvilixModule _mod)
        {
            this.menus = new List<VelvilixMenuItem>();
            this.id = _id;
            this.grp = _grp;
            this.url = _url;
            this.mod = _mod;
        }

        /// <summary>
        /// Adds an entry for exactly one business type and derives its id from that type. The id is
        /// not unique per entry: two entries with the same business type in one group get the same
        /// id. This happens with FMAccount in finance, HRCheck in hr, EMEln in statistics, and all
        /// four Site entries.
        /// </summary>
        public void Add(string name, string url, string desc, VelvilixBussinessType buss)
        {
            VelvilixMenuItem menu = new VelvilixMenuItem();
            menu.name = name;
            menu.url = url;
            menu.desc = desc;
            // Wraps the single type in a one-element array, so entries from both overloads expose
            // buss in the same shape.
            menu.buss = new VelvilixBussinessType[] { buss };
            // The id is the enum's underlying integer rendered as text. For example, a type whose
            // numeric value is 12 gives the id "12", with no prefix or group qualifier.
            menu.id = ((int)buss).ToString();
            this.menus.Add(menu);
        }
        /// <summary>
        /// Adds an entry whose id is supplied by the caller instead of being derived. This lets
        /// several entries share a business type yet keep distinct ids. Because buss is a params
        /// array, calling with no types stores an empty array, and an explicit null argument stores
        /// null.
        /// </summary>
        public void Add(string name, string url, string desc, string id, params VelvilixBussinessType[] buss)
        {
            VelvilixMenuItem menu = new VelvilixMenuItem();
            menu.name = name;
            menu.url = url;
            menu.desc = desc;
            menu.buss = buss;
            menu.id = id;
            this.menus.Add(menu);
        }

        /// <summary>
        /// Returns the full menu. Groups are appended in this order: sales, buy, inventory,
        /// finance, hr, dm, statistics, and, when includeSetting is true, baserecord, setting and
        /// site. That gives 7 groups without the setting block and 10 with it. Nothing is cached,
        /// so callers may modify the returned objects without affecting later calls.
        /// </summary>
        public static List<VelvilixMenu> GetAll(bool includeSetting = true)
        {
            List<VelvilixMenu> list = new List<VelvilixMenu>();
            // The sales group has five entries, each using the single-type overload, so their ids
            // come from CAAsk, CSOrder, CSProductPrice, CSConsign and CSIntraTrade.
            VelvilixMenu sales = new VelvilixMenu(MainModel.REQUEST_SALE_ID, MainModel.REQUEST_SALE_GRP, MainModel.REQUEST_SALE_URL, VelvilixModule.Sale);
            sales.Add(MainModel.REQUEST_ORDER_KEY_ASK_GRP, MainModel.REQUEST_WORKFLOW_ASK_URL, MainModel.REQUEST_ORDER_KEY_ASK_DESC, VelvilixBussinessType.CAAsk);
            sales.Add(MainModel.REQUEST_ORDER_KEY_ORDER_GRP, MainModel.REQUEST_ORDER_URL, MainModel.REQUEST_ORDER_KEY_ORDER_DESC, VelvilixBussinessType.CSOrder);
            sales.Add(MainModel.REQUEST_ORDER_KEY_PRODUCT_PRICE, MainModel.REQUEST_ORDER_PRODUCT_PRICE_URL, MainModel.REQUEST_ORDER_KEY_PRODUCT_PRICE_DESC, VelvilixBussinessType.CSProductPrice);
            sales.Add(MainModel.REQUEST_ORDER_KEY_CONSIGN_GRP, MainModel.REQUEST_ORDER_CONSIGN_URL, MainModel.REQUEST_ORDER_KEY_CONSIGN_DESC, VelvilixBussinessType.CSConsign);
            sales.Add(MainModel.REQUEST_ORDER_KEY_INTRA_GRP, MainModel.REQUEST_ORDER_INTRA_URL, MainModel.REQUEST_ORDER_KEY_INTRA_DESC, VelvilixBussinessType.CSIntraTrade);
            list.Add(sales);

            // The buy group has eight entries; the production entry is the only one with an
            // explicit id.
            VelvilixMenu buy = new VelvilixMenu(MainModel.REQUEST_BUY_ID, MainModel.REQUEST_BUY_GRP, MainModel.REQUEST_BUY_URL, VelvilixModule.Buy);
            buy.Add(MainModel.REQUEST_BUY_KEY_LOOKUP_GRP, MainModel.REQUEST_BUY_LOOKUP_URL, MainModel.REQUEST_BUY_KEY_LOOKUP_DESC, VelvilixBussinessType.SPLookUp);
            buy.Add(MainModel.REQUEST_BUY_KEY_REQUIST_GRP, MainModel.REQUEST_BUY_REQUIREMENT_URL, MainModel.REQUEST_BUY_KEY_REQUIST_DESC, VelvilixBussinessType.SPBuyReq);
            buy.Add(MainModel.REQUEST_BUY_KEY_ORDER_GRP, MainModel.REQUEST_BUY_ORDER_URL, MainModel.REQUEST_BUY_KEY_ORDER_DESC, VelvilixBussinessType.SPOrder);
            // This entry shares SPOrder with the entry added just before it. It goes through the
            // explicit-id overload with REQUEST_BUY_ORDER_PRODUCTION_ID, so its id differs from
            // the numeric SPOrder id the previous entry received.
            buy.Add(MainModel.REQUEST_BUY_ORDER_PRODUCTION_GRP, MainModel.REQUEST_BUY_ORDER_PRODUCTION_URL, MainModel.REQUEST_BUY_ORDER_PRODUCTION_DESC, MainModel.REQUEST_BUY_ORDER_PRODUCTION_ID, new VelvilixBussinessType[] { VelvilixBussinessType.SPOrder });
            buy.Add(MainModel.REQUEST_BUY_KEY_SUPPLIER_PRODUCT_GRP, MainModel.REQUEST_BUY_SUPPLIER_PRODUCT_URL, MainModel.REQUEST_BUY_KEY_SUPPLIER_PRODUCT_DESC, VelvilixBussinessType.SPSupplierProduct);
            buy.Add(MainModel.REQUEST_BUY_KEY_DIRECT_OUT_GRP, MainModel.REQUEST_BUY_DIRECT_OUT_URL, MainModel.REQUEST_BUY_KEY_DIRECT_OUT_DESC, VelvilixBussinessType.SPDirectOut);
            buy.Add(MainModel.REQUEST_BUY_KEY_CONSIGN_REQ_GRP, MainModel.REQUEST_BUY_CONSIGN_REQ_URL, MainModel.REQUEST_BUY_KEY_CONSIGN_REQ_DESC, VelvilixBussinessType.SPConsignReq);
            buy.Add(MainModel.REQUEST_BUY_KEY_CONSIGN_GRP, MainModel.REQUEST_BUY_CONSIGN_URL, MainModel.REQUEST_BUY_KEY_CONSIGN_DESC, VelvilixBussinessType.SPConsign);
            list.Add(buy);

            // The inventory group has ten entries, and three of them are tied to IMStock.
            VelvilixMenu inverntory = new VelvilixMenu(MainModel.REQUEST_IM_ID, MainModel.REQUEST_IM_GRP, MainModel.REQUEST_IM_URL, VelvilixModule.Im);
            inverntory.Add(MainModel.REQUEST_IM_KEY_IN_GRP, MainModel.REQUEST_IM_IN_URL, MainModel.REQUEST_IM_KEY_IN_DESC, VelvilixBussinessType.IMIn);
            inverntory.Add(MainModel.REQUEST_IM_KEY_OUT_GRP, MainModel.REQUEST_IM_OUT_URL, MainModel.REQUEST_IM_KEY_OUT_DESC, VelvilixBussinessType.IMOut);
            inverntory.Add(MainModel.REQUEST_IM_KEY_COA_GRP, MainModel.REQUEST_IM_COA_URL, MainModel.REQUEST_IM_KEY_COA_DESC, VelvilixBussinessType.IMCoa);
            inverntory.Add(MainModel.REQUEST_IM_KEY_SUB_PACKAGE_GRP, MainModel.REQUEST_IM_SUBPACKAGE_URL, MainModel.REQUEST_IM_KEY_SUB_PACKAGE_DESC, VelvilixBussinessType.IMSubpackage);
            inverntory.Add(MainModel.REQUEST_IM_KEY_CHECK_GRP, MainModel.REQUEST_IM_CHECK_URL, MainModel.REQUEST_IM_KEY_CHECK_DESC, VelvilixBussinessType.IMCheck);
            inverntory.Add(MainModel.REQUEST_IM_KEY_LOCK_GRP, MainModel.REQUEST_IM_LOCK_URL, MainModel.REQUEST_IM_KEY_LOCK_DESC, VelvilixBussinessType.IMLock);
            inverntory.Add(MainModel.REQUEST_IM_KEY_TUNE_OUT_GRP, MainModel.REQUEST_IM_TUNE_OUT_URL, MainModel.REQUEST_IM_KEY_TUNE_OUT_DESC, VelvilixBussinessType.IMTuneOut);
            // The stock-out modify entry is IMStock with its own id constant. Using the derived id
            // would collide with the direct stock entry added next.
            inverntory.Add(MainModel.REQUEST_IM_KEY_STOCK_MODIFY_GRP, MainModel.REQUEST_IM_STOCK_OUT_MODIFY_URL, MainModel.REQUEST_IM_KEY_STOCK_OUT_MODIFY_DESC, MainModel.REQUEST_IM_STOCK_OUT_MODIFY_ID, new VelvilixBussinessType[] { VelvilixBussinessType.IMStock });
            // The direct stock entry uses the derived IMStock id. It is the only one of the three
            // IMStock entries whose id is the enum's numeric value.
            inverntory.Add(MainModel.REQUEST_IM_KEY_STOCK_DIRECT_GRP, MainModel.REQUEST_IM_STOCK_URL, MainModel.REQUEST_IM_KEY_STOCK_DIRECT_DESC, VelvilixBussinessType.IMStock);
            // The stock-in modify entry is IMStock again, with a separate explicit id. The group
            // therefore ends up with three IMStock entries that carry three different ids.
            inverntory.Add(MainModel.REQUEST_IM_KEY_STOCK_IN_MODIFY_GRP, MainModel.REQUEST_IM_STOCK_IN_MODIFY_URL, MainModel.REQUEST_IM_KEY_STOCK_IN_MODIFY_DESC, MainModel.REQUEST_IM_STOCK_IN_MODIFY_ID, new VelvilixBussinessType[] { VelvilixBussinessType.IMStock });
            inverntory.Add(MainModel.REQUEST_IM_KEY_STOCK_PRODUCT, MainModel.REQUEST_IM_STOCK_PRODUCT_URL, MainModel.REQUEST_IM_KEY_STOCK_PRODUCT_DESC, VelvilixBussinessType.IMStockProduct);
            list.Add(inverntory);

            // The finance group has eight entries; the last two share FMAccount.
            VelvilixMenu finance = new VelvilixMenu(MainModel.REQUEST_FINANCE_ID, MainModel.REQUEST_FINANCE_GRP, MainModel.REQUEST_FINANCE_URL, VelvilixModule.Fm);
            finance.Add(MainModel.REQUEST_FINANCE_KEY_REC_GRP, MainModel.REQUEST_FINANCE_REC_URL, MainModel.REQUEST_FINANCE_KEY_REC_DESC, VelvilixBussinessType.FMRec);
            finance.Add(MainModel.REQUEST_FINANCE_KEY_PAY_GRP, MainModel.REQUEST_FINANCE_PAY_URL, MainModel.REQUEST_FINANCE_KEY_PAY_DESC, VelvilixBussinessType.FMPay);
            finance.Add(MainModel.REQUEST_FINANCE_KEY_EXPENSES_GRP, MainModel.REQUEST_FINANCE_EXPENSES_URL, MainModel.REQUEST_FINANCE_KEY_EXPENSES_DESC, VelvilixBussinessType.FMExpenses);
            finance.Add(MainModel.REQUEST_FINANCE_KEY_REC_INVOICE_GRP, MainModel.REQUEST_FINANCE_REC_INVOICE_URL, MainModel.REQUEST_FINANCE_KEY_REC_INVOICE_DESC, VelvilixBussinessType.FMRecInvoice);
            finance.Add(MainModel.REQUEST_FINANCE_KEY_PAY_INVOICE_GRP, MainModel.REQUEST_FINANCE_PAY_INVOICE_URL, MainModel.REQUEST_FINANCE_KEY_PAY_INVOICE_DESC, VelvilixBussinessType.FMPayInvoice);
            finance.Add(MainModel.REQUEST_FINANCE_KEY_TUNE_URL_GRP, MainModel.REQUEST_FINANCE_TUNE_URL, MainModel.REQUEST_FINANCE_KEY_TUNE_URL_DESC, VelvilixBussinessType.FMTuneOut);
            // The money-in entry and the money-out entry below both use FMAccount through the
            // derived-id overload. They end up with the same id and differ only in name, url and
            // description.
            finance.Add(MainModel.REQUEST_FINANCE_KEY_ACCOUNT_GRP, MainModel.REQUEST_FINANCE_MONEY_IN, MainModel.REQUEST_FINANCE_KEY_ACCOUNT_IN_DESC, VelvilixBussinessType.FMAccount);
            finance.Add(MainModel.REQUEST_FINANCE_KEY_ACCOUNT_OUT_GRP, MainModel.REQUEST_FINANCE_MONEY_OUT, MainModel.REQUEST_FINANCE_KEY_ACCOUNT_OUT_DESC, VelvilixBussinessType.FMAccount);
            list.Add(finance);

            // The hr group has six entries. The workday check and the leave check both map to
            // HRCheck and so share one derived id.
            VelvilixMenu hr = new VelvilixMenu(MainModel.REQUEST_HR_ID, MainModel.REQUEST_HR_GRP, MainModel.REQUEST_HR_URL, VelvilixModule.Hr);
            hr.Add(MainModel.REQUEST_HR_KEY_CHECK_GRP, MainModel.REQUEST_HR_WORKDAY_CHECK_URL, MainModel.REQUEST_HR_KEY_CHECK_DESC, VelvilixBussinessType.HRCheck);
            hr.Add(MainModel.REQUEST_HR_KEY_WORKLEAVE_CHECK_GRP, MainModel.REQUEST_HR_WORKLEAVE_CHECK_URL, MainModel.REQUEST_HR_KEY_WORKLEAVE_CHECK_DESC, VelvilixBussinessType.HRCheck);
            hr.Add(MainModel.REQUEST_HR_KEY_EMPLOYEE_CHECK_GRP, MainModel.REQUEST_HR_EMPLOYEE_CHECK_URL,
                MainModel.REQUEST_HR_KEY_EMPLOYEE_CHECK_DESC, VelvilixBussinessType.HROrder);
            hr.Add(MainModel.REQUEST_HR_KEY_PUNCH_GRP, MainModel.REQUEST_HR_PUNCHOFFTIME_URL, MainModel.REQUEST_HR_KEY_PUNCH_DESC, VelvilixBussinessType.HRPunch);
            hr.Add(MainModel.REQUEST_HR_KEY_WORKOVERTIME_CHECK_GRP, MainModel.REQUEST_HR_WORKOVERTIME_CHECK_URL, MainModel.REQUEST_HR_KEY_WORKOVERTIME_CHECK_DESC, VelvilixBussinessType.HRCMStock);
            hr.Add(MainModel.REQUEST_HR_KEY_WORKOVERTIME_SALARY_IN_CHECK_GRP, MainModel.REQUEST_HR_WORKOVERTIME_SALARY_IN_CHECK_URL, MainModel.REQUEST_HR_KEY_WORKOVERTIME_SALARY_IN_CHECK_DESC, VelvilixBussinessType.HRCMIn);
            list.Add(hr);

            // The dm group is created with an empty url. Its five entries each use a distinct
            // business type.
            VelvilixMenu dm = new VelvilixMenu(MainModel.REQUEST_DM_ID, MainModel.REQUEST_DM_GRP, "", VelvilixModule.Dm);
            dm.Add(MainModel.REQUEST_DM_KEY_QUOTE_GRP, MainModel.REQUEST_DM_QUOTE_URL, MainModel.REQUEST_DM_KEY_QUOTE_DESC, VelvilixBussinessType.DMQuote);
            dm.Add(MainModel.REQUEST_DM_KEY_PROJECT_GRP, MainModel.REQUEST_DM_PROJECT_URL, MainModel.REQUEST_DM_KEY_PROJECT_DESC, VelvilixBussinessType.DMProject);
            dm.Add(MainModel.REQUEST_DM_KEY_PRODUCTION_GRP, MainModel.REQUEST_DM_PRODUCTION_URL, MainModel.REQUEST_DM_KEY_PRODUCTION_DESC, VelvilixBussinessType.DMProduction);
            dm.Add(MainModel.REQUEST_DM_KEY_COST_GRP, MainModel.REQUEST_DM_COST_URL, MainModel.REQUEST_DM_KEY_COST_DESC, VelvilixBussinessType.DMCost);
            dm.Add(MainModel.REQUEST_DM_KEY_STOCK_GRP, MainModel.REQUEST_DM_STOCK_URL, MainModel.REQUEST_DM_KEY_STOCK_DESC, VelvilixBussinessType.DMStock);
            list.Add(dm);

            // The local is called statistics, but the group is built from the EM constants and
            // VelvilixModule.Em.
            VelvilixMenu statistics = new VelvilixMenu(MainModel.REQUEST_EM_ID, MainModel.REQUEST_EM_GRP, "", VelvilixModule.Em);
            // The purchase and sell entries both use EMEln and so share a derived id. The contract
            // entry uses EMElnTemplate, and the system text entry uses SysText.
            statistics.Add(MainModel.REQUEST_EM_KEY_ELN_PURCHASE_GRP, MainModel.REQUEST_EM_PURCHASE_URL, MainModel.REQUEST_EM_KEY_ELN_DESC, VelvilixBussinessType.EMEln);
            statistics.Add(MainModel.REQUEST_EM_KEY_ELN_SELL_GRP, MainModel.REQUEST_EM_SELL_URL, MainModel.REQUEST_EM_KEY_ELN_SELL_DESC, VelvilixBussinessType.EMEln);
            statistics.Add(MainModel.REQUEST_EM_KEY_ELN_CONTRACT_GRP, MainModel.REQUEST_EM_CONTRACT_URL, MainModel.REQUEST_EM_KEY_ELN_CONTRACT_DESC, VelvilixBussinessType.EMElnTemplate);
            statistics.Add(MainModel.REQUEST_EM_KEY_SYS_TEXT_GRP, MainModel.REQUEST_EM_SYS_TEXT_URL, MainModel.REQUEST_EM_KEY_SYS_TEXT_DESC, VelvilixBussinessType.SysText);
            list.Add(statistics);

            // When false, the list stops after the statistics group and contains neither base
            // records, settings nor site configuration.
            if (includeSetting)
            {
                // The base-record group has seven entries, each with a distinct business type,
                // including product warnings, warehouses, consumables and BOM formulas.
                VelvilixMenu baserecord = new VelvilixMenu(MainModel.REQUEST_BASERECORD_ID, MainModel.REQUEST_BASERECORD_GRP, "", VelvilixModule.Baserecord);
                baserecord.Add(MainModel.REQUEST_BASERECORD_KEY_PRODUCT_GRP, MainModel.REQUEST_BASERECORD_PRODUCT_URL, MainModel.REQUEST_BASERECORD_KEY_PRODUCT_DESC, VelvilixBussinessType.AProduct);
                baserecord.Add(MainModel.REQUEST_BASERECORD_KEY_PRODUCT_WARN_GRP, MainModel.REQUEST_BASERECORD_PRODUCT_WARN_URL, MainModel.REQUEST_BASERECORD_KEY_PRODUCT_WARN_DESC, VelvilixBussinessType.AProductWarn);
                baserecord.Add(MainModel.REQUEST_BASERECORD_KEY_CUSTOMER_GRP, MainModel.REQUEST_BASERECORD_CUSTOMER_URL, MainModel.REQUEST_BASERECORD_KEY_CUSTOMER_DESC, VelvilixBussinessType.ACustomer);
                baserecord.Add(MainModel.REQUEST_BASERECORD_KEY_SUPPLIER, MainModel.REQUEST_BASERECORD_SUPPLIER_URL, MainModel.REQUEST_BASERECORD_KEY_SUPPLIER_DESC, VelvilixBussinessType.ASupplier);
                baserecord.Add(MainModel.REQUEST_BASERECORD_WAREHOUSE_GRP, MainModel.REQUEST_BASERECORD_WAREHOUSE_URL, MainModel.REQUEST_BASERECORD_KEY_WAREHOUSE_DESC, VelvilixBussinessType.AWarehourse);
                baserecord.Add(MainModel.REQUEST_BASERECORD_CONSUMABLE_GRP, MainModel.REQUEST_BASERECORD_CONSUMABLE_URL, MainModel.REQUEST_BASERECORD_KEY_CONSUMABLE_DESC, VelvilixBussinessType.AConsumable);
                baserecord.Add(MainModel.REQUEST_BASERECORD_FORMULA_GRP, MainModel.REQUEST_BASERECORD_FORMULA_URL, MainModel.REQUEST_BASERECORD_KEY_FORMULA_DESC, VelvilixBussinessType.ABom);
                list.Add(baserecord);

                // The settings group has seven entries for model settings, permissions, users,
                // approval, express, work record and attachments. Its module is None.
                VelvilixMenu setting = new VelvilixMenu(MainModel.REQUEST_SETTING_ID, MainModel.REQUEST_SETTING_GRP, "", VelvilixModule.None);
                setting.Add(MainModel.REQUEST_SETTING_KEY_MODEL_SETTING_GRP, MainModel.REQUEST_SETTING_MODEL_SETTING_URL, MainModel.REQUEST_SETTING_KEY_MODEL_SETTING_DESC, VelvilixBussinessType.SysSetting);
                setting.Add(MainModel.REQUEST_SETTING_KEY_PURVIEW, MainModel.REQUEST_SETTING_PURVIEW_URL, MainModel.REQUEST_SETTING_KEY_PURVIEW_DESC, VelvilixBussinessType.SysPurview);
                setting.Add(MainModel.REQUEST_SETTING_KEY_SYS_USER_GRP, MainModel.REQUEST_SETTING_SYS_USER_URL, MainModel.REQUEST_SETTING_KEY_SYS_USER_DESC, VelvilixBussinessType.SysUser);
                setting.Add(MainModel.REQUEST_SETTING_KEY_APPROVE, MainModel.REQUEST_SETTING_APPROVE_URL, MainModel.REQUEST_SETTING_KEY_APPROVE_DESC, VelvilixBussinessType.SysApprove);
                setting.Add(MainModel.REQUEST_SETTING_KEY_EXPRESS, MainModel.REQUEST_SETTING_EXPRESS_URL, MainModel.REQUEST_SETTING_KEY_EXPRESS_DESC, VelvilixBussinessType.SysExpress);
                setting.Add(MainModel.REQUEST_SETTING_KEY_WORK_RECORD, MainModel.REQUEST_SETTING_WORK_RECORD_URL, MainModel.REQUEST_SETTING_KEY_WORK_RECORD_DESC, VelvilixBussinessType.SysWorkRecord);
                setting.Add(MainModel.REQUEST_SYS_KEY_ATTACHMENT, MainModel.REQUEST_SETTING_ATTACHMENT_URL, MainModel.REQUEST_SYS_KEY_ATTACHMENT_DESC, VelvilixBussinessType.SysAttachment);
                list.Add(setting);

                // All four site entries use VelvilixBussinessType.Site, so each gets the same
                // derived id. Only name, url and description tell them apart.
                VelvilixMenu site = new VelvilixMenu(MainModel.REQUEST_SITE_ID, MainModel.REQUEST_SITE_GRP_SITE, "", VelvilixModule.Site);
                site.Add(MainModel.REQUEST_SITE_KEY_GRP_SETTING, MainModel.REQUEST_SITE_SETTING_URL, MainModel.REQUEST_SITE_KEY_SETTING_DESC, VelvilixBussinessType.Site);
                site.Add(MainModel.REQUEST_SITE_KEY_GRP_MENU, MainModel.REQUEST_SITE_MENU_URL, MainModel.REQUEST_SITE_KEY_MENU_DESC, VelvilixBussinessType.Site);
                site.Add(MainModel.REQUEST_SITE_KEY_GRP_PURVIEW, MainModel.REQUEST_SITE_PURVIEW_URL, MainModel.REQUEST_SITE_KEY_PURVIEW_DESC, VelvilixBussinessType.Site);
                site.Add(MainModel.REQUEST_SITE_KEY_GRP_BASERECORD, MainModel.REQUEST_SITE_BASERECORD_URL, MainModel.REQUEST_SITE_KEY_BASERECORD_DESC, VelvilixBussinessType.Site);
                list.Add(site);
            }

            // Returns the groups in the order they were appended; the list has 7 or 10 groups
            // depending on includeSetting.
            return list;
        }

        /// <summary>
        /// Returns the reduced menu set. There is no finance, hr, dm or statistics group; the
        /// receive and pay entries are folded into sales and buy instead. Without settings the list
        /// holds 3 groups (sales, buy, inventory); with them it holds 6, adding baserecord, setting
        /// and site.
        /// </summary>
        public static List<VelvilixMenu> GetLiteAll(bool includeSetting = true)
        {
            List<VelvilixMenu> list = new List<VelvilixMenu>();
            // The lite sales group keeps the ask and order entries and drops product price,
            // consign and intra-trade. Product price reappears under base records.
            VelvilixMenu sales = new VelvilixMenu(MainModel.REQUEST_SALE_ID, MainModel.REQUEST_SALE_GRP, MainModel.REQUEST_SALE_URL, VelvilixModule.Sale);
            sales.Add(MainModel.REQUEST_ORDER_KEY_ASK_GRP, MainModel.REQUEST_WORKFLOW_ASK_URL, MainModel.REQUEST_ORDER_KEY_ASK_DESC, VelvilixBussinessType.CAAsk);
            sales.Add(MainModel.REQUEST_ORDER_KEY_ORDER_GRP, MainModel.REQUEST_ORDER_URL, MainModel.REQUEST_ORDER_KEY_ORDER_DESC, VelvilixBussinessType.CSOrder);
            // The finance receive entry appears here with its finance constants and FMRec. Its id
            // matches the id that finance entry has in GetAll.
            sales.Add(MainModel.REQUEST_FINANCE_KEY_REC_GRP, MainModel.REQUEST_FINANCE_REC_URL, MainModel.REQUEST_FINANCE_KEY_REC_DESC, VelvilixBussinessType.FMRec);
            list.Add(sales);

            // The lite buy group has five entries: lookup, order, direct out, supplier product and
            // the finance pay entry. The requirement, production and consign entries are not
            // included.
            VelvilixMenu buy = new VelvilixMenu(MainModel.REQUEST_BUY_ID, MainModel.REQUEST_BUY_GRP, MainModel.REQUEST_BUY_URL, VelvilixModule.Buy);
            buy.Add(MainModel.REQUEST_BUY_KEY_LOOKUP_GRP, MainModel.REQUEST_BUY_LOOKUP_URL, MainModel.REQUEST_BUY_KEY_LOOKUP_DESC, VelvilixBussinessType.SPLookUp);
            buy.Add(MainModel.REQUEST_BUY_KEY_ORDER_GRP, MainModel.REQUEST_BUY_ORDER_URL, MainModel.REQUEST_BUY_KEY_ORDER_DESC, VelvilixBussinessType.SPOrder);
            buy.Add(MainModel.REQUEST_BUY_KEY_DIRECT_OUT_GRP, MainModel.REQUEST_BUY_DIRECT_OUT_URL, MainModel.REQUEST_BUY_KEY_DIRECT_OUT_DESC, VelvilixBussinessType.SPDirectOut);
            buy.Add(MainModel.REQUEST_BUY_KEY_SUPPLIER_PRODUCT_GRP, MainModel.REQUEST_BUY_SUPPLIER_PRODUCT_URL, MainModel.REQUEST_BUY_KEY_SUPPLIER_PRODUCT_DESC, VelvilixBussinessType.SPSupplierProduct);
            // The finance pay entry is placed under buy, keeping the FMPay business type and its
            // derived id.
            buy.Add(MainModel.REQUEST_FINANCE_KEY_PAY_GRP, MainModel.REQUEST_FINANCE_PAY_URL, MainModel.REQUEST_FINANCE_KEY_PAY_DESC, VelvilixBussinessType.FMPay);
            list.Add(buy);

            // The lite inventory group has seven entries. Lock, tune-out and both stock modify
            // entries are omitted, so only one IMStock entry remains.
            VelvilixMenu inverntory = new VelvilixMenu(MainModel.REQUEST_IM_ID, MainModel.REQUEST_IM_GRP, MainModel.REQUEST_IM_URL, VelvilixModule.Im);
            inverntory.Add(MainModel.REQUEST_IM_KEY_IN_GRP, MainModel.REQUEST_IM_IN_URL, MainModel.REQUEST_IM_KEY_IN_DESC, VelvilixBussinessType.IMIn);
            inverntory.Add(MainModel.REQUEST_IM_KEY_OUT_GRP, MainModel.REQUEST_IM_OUT_URL, MainModel.REQUEST_IM_KEY_OUT_DESC, VelvilixBussinessType.IMOut);
            inverntory.Add(MainModel.REQUEST_IM_KEY_COA_GRP, MainModel.REQUEST_IM_COA_URL, MainModel.REQUEST_IM_KEY_COA_DESC, VelvilixBussinessType.IMCoa);
            inverntory.Add(MainModel.REQUEST_IM_KEY_SUB_PACKAGE_GRP, MainModel.REQUEST_IM_SUBPACKAGE_URL, MainModel.REQUEST_IM_KEY_SUB_PACKAGE_DESC, VelvilixBussinessType.IMSubpackage);
            inverntory.Add(MainModel.REQUEST_IM_KEY_CHECK_GRP, MainModel.REQUEST_IM_CHECK_URL, MainModel.REQUEST_IM_KEY_CHECK_DESC, VelvilixBussinessType.IMCheck);
            // It uses the same name and description as the full direct stock entry but points at
            // REQUEST_IM_LITE_STOCK_URL.
            inverntory.Add(MainModel.REQUEST_IM_KEY_STOCK_DIRECT_GRP, MainModel.REQUEST_IM_LITE_STOCK_URL, MainModel.REQUEST_IM_KEY_STOCK_DIRECT_DESC, VelvilixBussinessType.IMStock);
            // It uses lite-specific name and url constants but shares the full menu's description
            // and the IMStockProduct id.
            inverntory.Add(MainModel.REQUEST_IM_KEY_LITE_STOCK_PRODUCT, MainModel.REQUEST_IM_LITE_STOCK_PRODUCT_URL, MainModel.REQUEST_IM_KEY_STOCK_PRODUCT_DESC, VelvilixBussinessType.IMStockProduct);
            list.Add(inverntory);

            if (includeSetting)
            {
                // The lite base-record group has four entries: product, product price, customer
                // and supplier.
                VelvilixMenu baserecord = new VelvilixMenu(MainModel.REQUEST_BASERECORD_ID, MainModel.REQUEST_BASERECORD_GRP, "", VelvilixModule.Baserecord);
                baserecord.Add(MainModel.REQUEST_BASERECORD_KEY_PRODUCT_GRP, MainModel.REQUEST_BASERECORD_PRODUCT_URL, MainModel.REQUEST_BASERECORD_KEY_PRODUCT_DESC, VelvilixBussinessType.AProduct);
                // Product price moves here from sales. It reuses the order product price url and
                // CSProductPrice id, but takes base-record name and description constants.
                baserecord.Add(MainModel.REQUEST_BASERECORD_KEY_PRODUCT_PRICE_GRP, MainModel.REQUEST_ORDER_PRODUCT_PRICE_URL, MainModel.REQUEST_BASERECORD_KEY_PRODUCT_PRICE_DESC, VelvilixBussinessType.CSProductPrice);
                baserecord.Add(MainModel.REQUEST_BASERECORD_KEY_CUSTOMER_GRP, MainModel.REQUEST_BASERECORD_CUSTOMER_URL, MainModel.REQUEST_BASERECORD_KEY_CUSTOMER_DESC, VelvilixBussinessType.ACustomer);
                baserecord.Add(MainModel.REQUEST_BASERECORD_KEY_SUPPLIER, MainModel.REQUEST_BASERECORD_SUPPLIER_URL, MainModel.REQUEST_BASERECORD_KEY_SUPPLIER_DESC, VelvilixBussinessType.ASupplier);
                list.Add(baserecord);

                // The lite settings group has five entries in a different order from GetAll, with
                // users first. Several entries use LITE constants for name, url or description;
                // approval and work record are absent.
                VelvilixMenu setting = new VelvilixMenu(MainModel.REQUEST_SETTING_ID, MainModel.REQUEST_SETTING_GRP, "", VelvilixModule.None);
                setting.Add(MainModel.REQUEST_SETTING_KEY_LITE_SYS_USER_GRP, MainModel.REQUEST_SETTING_LITE_SYS_USER_URL, MainModel.REQUEST_SETTING_KEY_LITE_SYS_USER_DESC, VelvilixBussinessType.SysUser);
                setting.Add(MainModel.REQUEST_SETTING_KEY_PURVIEW, MainModel.REQUEST_SETTING_PURVIEW_URL, MainModel.REQUEST_SETTING_KEY_LITE_PURVIEW_DESC, VelvilixBussinessType.SysPurview);
                setting.Add(MainModel.REQUEST_SETTING_KEY_MODEL_SETTING_GRP, MainModel.REQUEST_SETTING_MODEL_SETTING_URL, MainModel.REQUEST_SETTING_KEY_LITE_MODEL_SETTING_DESC, VelvilixBussinessType.SysSetting);
                // The attachment entry points at the lite attachment url and description while
                // keeping the shared name constant.
                setting.Add(MainModel.REQUEST_SYS_KEY_ATTACHMENT, MainModel.REQUEST_SETTING_LITE_ATTACHMENT_URL, MainModel.REQUEST_SYS_KEY_LITE_ATTACHMENT_DESC, VelvilixBussinessType.SysAttachment);
                setting.Add(MainModel.REQUEST_SETTING_KEY_EXPRESS, MainModel.REQUEST_SETTING_EXPRESS_URL, MainModel.REQUEST_SETTING_KEY_EXPRESS_DESC, VelvilixBussinessType.SysExpress);
                list.Add(setting);

                // This site group is built exactly as in GetAll: four entries that all share the
                // Site business type and its single derived id.
                VelvilixMenu site = new VelvilixMenu(MainModel.REQUEST_SITE_ID, MainModel.REQUEST_SITE_GRP_SITE, "", VelvilixModule.Site);
                site.Add(MainModel.REQUEST_SITE_KEY_GRP_SETTING, MainModel.REQUEST_SITE_SETTING_URL, MainModel.REQUEST_SITE_KEY_SETTING_DESC, VelvilixBussinessType.Site);
                site.Add(MainModel.REQUEST_SITE_KEY_GRP_MENU, MainModel.REQUEST_SITE_MENU_URL, MainModel.REQUEST_SITE_KEY_MENU_DESC, VelvilixBussinessType.Site);
                site.Add(MainModel.REQUEST_SITE_KEY_GRP_PURVIEW, MainModel.REQUEST_SITE_PURVIEW_URL, MainModel.REQUEST_SITE_KEY_PURVIEW_DESC, VelvilixBussinessType.Site);
                site.Add(MainModel.REQUEST_SITE_KEY_GRP_BASERECORD, MainModel.REQUEST_SITE_BASERECORD_URL, MainModel.REQUEST_SITE_KEY_BASERECORD_DESC, VelvilixBussinessType.Site);
                list.Add(site);
            }

            // Returns 3 groups, or 6 when includeSetting is true.
            return list;
        }
    }
}
