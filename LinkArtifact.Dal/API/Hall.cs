/*
 * Lists sites in the exchange hall one page at a time. GetList turns a HallCondition, the page
 * number, a site ID and nine sort flags into one form. Every value and AppConfig.Token is
 * encrypted through EncryptData.En with the same time value, then the form is posted and the JSON
 * reply read. Paging buttons are built from the reply's count in their own guard, the Code check
 * decides whether any rows are read, and each row becomes a WebInfo.
 */
using LinkArtifact.Common;
using LinkArtifact.Model;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;

namespace LinkArtifact.Dal.API
{
    public static class Hall
    {
        /// <summary>
        /// 获取友链大厅列表
        /// </summary>
        /// <param name="Info"></param>
        /// <param name="Page"></param>
        /// <param name="PageList"></param>
        /// <param name="WebID">网站ID</param>
        /// <param name="BaiDuSrot">百度快照排序(1为升串0为降序)</param>
        /// <param name="GoogleSort">谷歌快照排序(1为升串0为降序)</param>
        /// <param name="A360Sort">360快照排序(1为升串0为降序)</param>
        /// <param name="BaiDuTimeSort">收录排序(1为升串0为降序)</param>
        /// <param name="ZZBRSort">ZZBR排序(1为升串0为降序)</param>
        /// <param name="AZBRSort">AZBR排序(1为升串0为降序)</param>
        /// <param name="PR">pr排序(1为升串0为降序)</param>
        /// <param name="OutLinksSort">外链数量排序(1为升串0为降序)</param>
        /// <param name="LastUpDateTimeSort">最后更新时间排序(1为升串0为降序)</param>
        /// <returns></returns>
        public static List<WebInfo> GetList(HallCondition Info, int Page, out List<Control> PageList,
            int WebID = 0, int BaiDuSrot = -1, int GoogleSort = -1, int A360Sort = -1, int BaiDuTimeSort = -1, int ZZBRSort = -1, int AZBRSort = -1, int PR = -1, int OutLinksSort = -1, int LastUpDateTimeSort = 1)
        {
            // PageList is assigned first so the out parameter is defined on every return,
            // including the early one for a Code below 1.
            PageList = null;
            string HTML;
            List<WebInfo> Ret = new List<WebInfo>();
            //开始请求网站库
            int Int_Time = NewC.ConvertDateTimeInt(System.DateTime.Now.AddMinutes(5));//获得当前时间+5分钟为加密时间

            // Every sort flag is sent, including the -1 defaults, so the server always receives
            // the full set; with no sort arguments, only LastUpDateTimeSort is 1. Field names must
            // match exactly, including 360Reocrd, PR_S/PR_E for the MinPR/MaxPR range, and the
            // other _S/_E pairs.
            string PostString = "time=" + Int_Time + "&page=" + EncryptData.En(Page.ToString(), Int_Time) + "&SortID=" + EncryptData.En(Info.SortID.ToString(), Int_Time) + "&Status=" + EncryptData.En(Info.Status.ToString(), Int_Time)
                + "&BaiDuRecord=" + EncryptData.En(Info.BaiDuRecord.ToString(), Int_Time) + "&GoogleRecord=" + EncryptData.En(Info.GoogleRecord.ToString(), Int_Time) + "&360Reocrd=" + EncryptData.En(Info.A360Reocrd.ToString(), Int_Time)
                + "&BaiduTime=" + EncryptData.En(Info.BaiDuTime.ToString(), Int_Time) + "&PR_S=" + EncryptData.En(Info.MinPR.ToString(), Int_Time) + "&PR_E=" + EncryptData.En(Info.MaxPR.ToString(), Int_Time) + "&ZZBR_S=" + EncryptData.En(Info.MinZZBR.ToString(), Int_Time)
                + "&ZZBR_E=" + EncryptData.En(Info.MaxZZBR.ToString(), Int_Time) + "&AZBR_S=" + EncryptData.En(Info.MinAZBR.ToString(), Int_Time) + "&AZBR_E=" + EncryptData.En(Info.MaxAZBR.ToString(), Int_Time) + "&OutLinks=" + EncryptData.En(Info.OutLink.ToString(), Int_Time)
                + "&LastUpTime=" + EncryptData.En(Info.UpTime.ToString(), Int_Time) + "&IsOnline=" + EncryptData.En(Info.IsOnline.ToString(), Int_Time) + "&WebID=" +
                EncryptData.En(WebID.ToString(), Int_Time) + "&Key=" + EncryptData.En(Info.Key, Int_Time) + "&BaiDuSrot=" + EncryptData.En(BaiDuSrot.ToString(), Int_Time) + "&GoogleSort="
                + EncryptData.En(GoogleSort.ToString(), Int_Time) + "&A360Sort=" + EncryptData.En(A360Sort.ToString(), Int_Time) + "&BaiDuTimeSort=" + EncryptData.En(BaiDuTimeSort.ToString(), Int_Time) + "&ZZBRSort=" + EncryptData.En(ZZBRSort.ToString(), Int_Time)
                + "&AZBRSort=" + EncryptData.En(AZBRSort.ToString(), Int_Time) + "&PR=" + EncryptData.En(PR.ToString(), Int_Time) + "&OutLinksSort=" + EncryptData.En(OutLinksSort.ToString(), Int_Time) + "&LastUpDateTimeSort=" + EncryptData.En(LastUpDateTimeSort.ToString(), Int_Time) + "&token=" + EncryptData.En(AppConfig.Token, Int_Time);


            NewC.POST_SITE_DATA_Cookie(AppConfig.Hall_GetList, AppConfig.Hall_GetList, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);

            Dictionary<string, object> Dic_Json = new JsonToDictionary().ToDictionary(HTML);

            try
            {
                // This runs in its own try with 15 as the last argument. A missing or non-numeric
                // count leaves PageList null, but the rows are still read.
                PageList = new ShowPage().Show(Page, int.Parse(Dic_Json["count"].ToString()), 15);
            }
            catch
            {
                PageList = null;
            }
            // HTML and PostString are dropped once the reply is parsed, as are Info2 and Dic_Json
            // below; none of them is read after being set to null.
            HTML = null;
            PostString = null;

            // This check is outside any try, so a reply without Code, or with a non-numeric one,
            // throws to the caller. A Code below 1 returns the empty list with whatever paging was
            // built.
            if (int.Parse(Dic_Json["Code"].ToString()) < 1)//检测是否获取到
            {
                return Ret;
            }

            try//开始提取网站数据
            {
                // One try covers the loop, so the first row with a missing key or a non-numeric
                // value stops reading, and the rows before it are returned. Sort is kept as text,
                // while the other metrics must parse as integers.
                foreach (Dictionary<string, object> dic in (List<Dictionary<string, object>>)Dic_Json["list"])
                {
                    WebInfo Info2 = new WebInfo();

                    Info2.A360Record = int.Parse(dic["A360Record"].ToString());
                    Info2.AZBR = int.Parse(dic["AZBR"].ToString());
                    Info2.BaiDuRecord = int.Parse(dic["BaiDuRecord"].ToString());
                    Info2.GoogleRecord = int.Parse(dic["GoogleRecord"].ToString());
                    Info2.ID = int.Parse(dic["ID"].ToString());
                    Info2.LastUpDateTime = int.Parse(dic["LastUpDateTime"].ToString());
                    Info2.Name = dic["Name"].ToString();
                    Info2.OutLinks = int.Parse(dic["OutLinks"].ToString());
                    Info2.PR = int.Parse(dic["PR"].ToString());
                    Info2.Status = int.Parse(dic["Status"].ToString());
                    Info2.Sort = dic["Sort"].ToString();
                    Info2.Time = int.Parse(dic["Time"].ToString());
                    Info2.IsOnline = int.Parse(dic["IsOnline"].ToString());
                    Info2.Count = int.Parse(dic["Count"].ToString());
                    Info2.Timeout = int.Parse(dic["Timeout"].ToString());
                    Info2.BaiDuTime = int.Parse(dic["BaiDuTime"].ToString());
                    Info2.LanMuIsTrue = int.Parse(dic["LanMuIsTrue"].ToString());
                    Info2.Url = dic["Url"].ToString();
                    Info2.LastUpDateTime_Day = int.Parse(dic["LastUpDateTime_Day"].ToString());
                    Info2.ZZBR = int.Parse(dic["ZZBR"].ToString());
                    Info2.Site = int.Parse(dic["Site"].ToString());
                    Info2.Domain = int.Parse(dic["Domain"].ToString());
                    Ret.Add(Info2);
                    Info2 = null;
                }
                Dic_Json = null;
            }
            catch 
            {
            }
            return Ret;
        }
    }
}
