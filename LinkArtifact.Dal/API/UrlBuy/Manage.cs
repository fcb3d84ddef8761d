/*
 * Reads the purchased-link campaigns for the trade center: the campaign list, the per-campaign
 * site list with paging, the list of completed sites for export, and the current price. Each
 * method posts an encrypted token with a timestamp five minutes ahead, parses the JSON reply into
 * a dictionary and maps the List rows into ManageInfo or Web models. Only GetPrice catches errors;
 * the list methods let a missing key or a bad number throw to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinkArtifact.Common;
using System.Windows.Forms;
using LinkArtifact.Model.UrlBuy.Buy;

namespace LinkArtifact.Dal.API.UrlBuy
{
    /// <summary>
    /// 交易中心 URL管理
    /// </summary>
    public static class Manage
    {
        /// <summary>
        /// 歪榜记录列表
        /// </summary>
        /// <returns></returns>
        public static List<ManageInfo> GetList()
        {
            List<ManageInfo> List = new List<ManageInfo>();
            int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));//时间戳
            string urlParam = string.Format("time={0}&token={1}", time, EncryptData.En(AppConfig.Token, time));
            string json = "";
            NewC.POST_SITE_DATA_Cookie(AppConfig.UrlBuy_Manage_GetList, AppConfig.UrlBuy_Manage_GetList, "", "", false, false, new System.Net.CookieContainer(), urlParam, true, out json);

            Dictionary<string, object> JsonData = new JsonToDictionary().ToDictionary(json);
            // There is no Count check here, so List must always be present, even when empty, or
            // the cast on JsonData throws.
            foreach (Dictionary<string, object> row in (List<Dictionary<string, object>>)JsonData["List"])
            {
                ManageInfo model = new ManageInfo();
                // Every field below is required in each row. A missing key, or a value Convert
                // cannot turn into the target type, aborts the whole call.
                model.ApplyNumber = Convert.ToInt32(row["ApplyNumber"]);
                model.BaiDuRecord = Convert.ToInt32(row["BaiDuRecord"]);
                model.BR = Convert.ToInt32(row["BR"]);
                model.BRStatus = Convert.ToInt32(row["BRStatus"]);
                model.Month = Convert.ToInt32(row["Month"]);
                model.ID = Convert.ToInt32(row["ID"]);
                model.KeyList = row["KeyList"].ToString();
                model.SortList = row["SortList"].ToString();
                model.Number = Convert.ToInt32(row["Number"]);
                model.Status = row["Status"].ToString();
                model.PassNumber = Convert.ToInt32(row["PassNumber"]);
                model.Price = Convert.ToInt32(row["Price"]);
                model.OutLink = Convert.ToInt32(row["OutLink"]);
                // Time is read as a 64-bit number here, while the Web rows further down read Time
                // as 32-bit.
                model.Time = Convert.ToInt64(row["Time"]);
                model.Title = row["Title"].ToString();
                model.Url = row["Url"].ToString();
                model.Desc = row["Desc"].ToString();

                List.Add(model);
            }

            return List;
        }

        /// <summary>
        /// Url is sent under the Listid field name, not as a url field. Type both travels with the
        /// request and decides which optional columns each row must have.
        /// </summary>
        public static List<Model.UrlBuy.Buy.Web> GetManageList(string Url, int Page,int Type,out List<Control> PageList,out int MaxCount)
        {
            List<Model.UrlBuy.Buy.Web> List = new List<Model.UrlBuy.Buy.Web>();
            int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));//时间戳
            string urlParam = string.Format("time={0}&token={1}&Page={2}&Listid={3}&Type={4}"
                , time, EncryptData.En(AppConfig.Token, time)
                ,EncryptData.En(Page.ToString(), time), EncryptData.En(Url.ToString(), time), EncryptData.En(Type.ToString(), time)
                );
            string json = "";
            NewC.POST_SITE_DATA_Cookie(AppConfig.UrlBuy_Manage_GetManageList, AppConfig.UrlBuy_Manage_GetManageList, "", "", false, false, new System.Net.CookieContainer(), urlParam, true, out json);
            Dictionary<string, object> JsonData = new JsonToDictionary().ToDictionary(json);
            // MaxCount is read before the try, so a reply without Count throws before PageList is
            // assigned.
            MaxCount = Convert.ToInt32(JsonData["Count"]);
            try
            {
                // The pager assumes 15 rows per page. If building it fails, PageList is null.
                PageList = new ShowPage().Show(Page, int.Parse(JsonData["Count"].ToString()), 15);
            }
            catch
            {
                PageList = null;
            }
            // Count is compared here as text rather than parsed as a number, unlike the other
            // Count checks in this layer.
            if (JsonData["Count"].ToString() == "0")
            {
                return List;
            }
            foreach (Dictionary<string, object> row in (List<Dictionary<string, object>>)JsonData["List"])
            {
                Model.UrlBuy.Buy.Web model = new Model.UrlBuy.Buy.Web();
                model.WebID = Convert.ToInt32(row["WebID"]);
                model.ListID = Convert.ToInt32(row["ListID"]);
                model.TKID = Convert.ToInt32(row["TKID"]);
                model.Sort = row["Sort"].ToString();
                model.Name = row["Name"].ToString();
                model.Url = row["Url"].ToString();
                model.Status= row["Status"].ToString();
                model.Key = row["Key"].ToString();
                model.BaiDuRecord = Convert.ToInt32(row["BaiDuRecord"]);
                model.AZBR = Convert.ToInt32(row["AZBR"]);
                model.ZZBR = Convert.ToInt32(row["ZZBR"]);
                model.OutLinks = Convert.ToInt32(row["OutLinks"]);
                model.Time = Convert.ToInt32(row["Time"]);
                model.No = Convert.ToInt32(row["No"]);
                model.Price = Convert.ToInt32(row["Price"]);
                model.Ok = Convert.ToInt32(row["Ok"]);
                model.ToUrl= row["ToUrl"].ToString();
                model.Urge = Convert.ToInt32(row["Urge"]);
                model.Month = Convert.ToInt32(row["Month"]);
                // QQ is read only for Type 2 or 0, and Auto only for Type 0. For any other type
                // those fields keep the model's defaults and the reply need not contain them. For
                // example, Type 1 reads neither field, Type 2 reads QQ, and Type 0 reads both.
                if (Type == 2 || Type == 0)
                {
                    model.QQ = Convert.ToInt64(row["QQ"]);
                }
                if (Type == 0)
                {
                    model.Auto = Convert.ToInt32(row["Auto"]);
                }
                List.Add(model);
            }
            return List;
        }


        /// <summary>
        /// 导出必须web列表
        /// </summary>
        /// <returns></returns>
        public static List<Model.UrlBuy.Buy.Web> ExportOkList(string Url)
        {
            List<Model.UrlBuy.Buy.Web> List = new List<Model.UrlBuy.Buy.Web>();
            int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));//时间戳
            // As in GetManageList, the Url argument is sent as Listid.
            string urlParam = string.Format("time={0}&token={1}&Listid={2}"
                , time, EncryptData.En(AppConfig.Token, time)
                , EncryptData.En(Url.ToString(), time)
                );
            string json = "";
            NewC.POST_SITE_DATA_Cookie(AppConfig.UrlBuy_Manage_ExportOkList, AppConfig.UrlBuy_Manage_ExportOkList, "", "", false, false, new System.Net.CookieContainer(), urlParam, true, out json);
            Dictionary<string, object> JsonData = new JsonToDictionary().ToDictionary(json);

            // ExportOkList fills the same Web fields as GetManageList but never QQ or Auto. It has
            // no Count check and no paging, so List must be present in the reply.
            foreach (Dictionary<string, object> row in (List<Dictionary<string, object>>)JsonData["List"])
            {
                Model.UrlBuy.Buy.Web model = new Model.UrlBuy.Buy.Web();
                model.WebID = Convert.ToInt32(row["WebID"]);
                model.ListID = Convert.ToInt32(row["ListID"]);
                model.TKID = Convert.ToInt32(row["TKID"]);
                model.Sort = row["Sort"].ToString();
                model.Name = row["Name"].ToString();
                model.Url = row["Url"].ToString();
                model.Status = row["Status"].ToString();
                model.Key = row["Key"].ToString();
                model.BaiDuRecord = Convert.ToInt32(row["BaiDuRecord"]);
                model.AZBR = Convert.ToInt32(row["AZBR"]);
                model.ZZBR = Convert.ToInt32(row["ZZBR"]);
                model.OutLinks = Convert.ToInt32(row["OutLinks"]);
                model.Time = Convert.ToInt32(row["Time"]);
                model.No = Convert.ToInt32(row["No"]);
                model.Price = Convert.ToInt32(row["Price"]);
                model.Ok = Convert.ToInt32(row["Ok"]);
                model.ToUrl = row["ToUrl"].ToString();
                model.Urge = Convert.ToInt32(row["Urge"]);
                model.Month = Convert.ToInt32(row["Month"]);
                List.Add(model);
            }
            return List;
        }

        /// <summary>
        /// 获取价格
        /// </summary>
        /// <returns></returns>
        public static ReturnData GetPrice()
        {
            ReturnData ret = new ReturnData();
            int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));//时间戳
            string urlParam = string.Format("time={0}&token={1}"
                   , time, EncryptData.En(AppConfig.Token, time)
                   );
            string json = "";
            NewC.POST_SITE_DATA_Cookie(AppConfig.UrlBuy_Menage_GetPrice, AppConfig.UrlBuy_Menage_GetPrice, "", "", false, false, new System.Net.CookieContainer(), urlParam, true, out json);
            Dictionary<string, object> JsonData = new JsonToDictionary().ToDictionary(json);
            // Code comes from the reply, while Msg carries the Price value rather than message
            // text. A missing key gives Code -1 with the exception text. The post and the parse
            // sit outside this try, so their failures reach the caller.
            try
            {
                ret.Code = Convert.ToInt32(JsonData["Code"]);
                ret.Msg = JsonData["Price"].ToString();
            }
            catch (Exception ex)
            {
                ret.Code = -1;
                ret.Msg = ex.Message.ToString();
            }
            return ret;
        }
    }
}
