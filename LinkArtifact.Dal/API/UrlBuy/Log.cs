/*
 * Fetches one page of balance records filtered by start and end time, search type and key. Both
 * the record list and the paging controls are built from the reply's Count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinkArtifact.Common;
using LinkArtifact.Model.UrlBuy.Buy;

namespace LinkArtifact.Dal.API.UrlBuy
{
    public static class Log
    {
        /// <summary>
        /// 价格记录
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="SearchType"></param>
        /// <param name="Page"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static List<PriceLog> PriceList(long StartTime, long EndTime, int SearchType, int Page, string Key, out List<System.Windows.Forms.Control> PageList)
        {
            
            List<PriceLog> List = new List<PriceLog>();
            int time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));//时间戳
            // Every filter value, numbers included, is turned into a string and encrypted with the
            // same timestamp. StartTime and EndTime are sent as their long values and Key as
            // given.
            string urlParam = string.Format("time={0}&token={1}&StartTime={2}&EndTime={3}&Searchtype={4}&page={5}&key={6}"
                , time, EncryptData.En(AppConfig.Token, time), EncryptData.En(StartTime.ToString(), time), EncryptData.En(EndTime.ToString(), time), EncryptData.En(SearchType.ToString(), time), EncryptData.En(Page.ToString(), time), EncryptData.En(Key, time)
                );
            string json = "";
            NewC.POST_SITE_DATA_Cookie(AppConfig.BuyUrl_Log_PriceList, AppConfig.BuyUrl_Log_PriceList, "", "", false, false, new System.Net.CookieContainer(), urlParam, true, out json);
            Dictionary<string, object> JsonData = new JsonToDictionary().ToDictionary(json);
            try
            {
                // ShowPage builds the pager from the current page, the total Count and 14 rows per
                // page. If that fails, PageList is null, so callers must check it before use.
                PageList = new ShowPage().Show(Page, int.Parse(JsonData["Count"].ToString()), 14);
            }
            catch
            {
                PageList = null;
            }
            // Count is parsed again outside the try, so a reply without Count still throws here,
            // after PageList has already been set to null.
            if (int.Parse(JsonData["Count"].ToString()) == 0)
            {
                return List;
            }
            // Each row must carry all seven fields. Balance and Price become float and Time a
            // 64-bit number; a missing key or bad number aborts the whole page.
            foreach (Dictionary<string, object> row in (List<Dictionary<string, object>>)JsonData["List"])
            {
                PriceLog model = new PriceLog();
                model.Balance = Convert.ToSingle(row["Balance"].ToString());
                // Full-width brackets in Memo are replaced with ASCII brackets.
                model.Memo= row["Memo"].ToString().Replace("【", "[").Replace("】", "]");
                model.Price = Convert.ToSingle(row["Price"]);
                model.Time = Convert.ToInt64(row["Time"]);
                model.Type = Convert.ToInt32(row["Type"]);
                model.Water = row["Water"].ToString();
                model.Status = Convert.ToInt32(row["Status"]);
               
                List.Add(model);
            }
            return List;
        }
    }
}
