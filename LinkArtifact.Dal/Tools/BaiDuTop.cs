/*
 * Works out where a site ranks for a keyword on Baidu PC, Baidu mobile, Sogou and 360, and talks
 * to the backend that stores monitored sites, keywords and their rank history. The four rank
 * methods download one results page, cut it into result blocks with a regex, and return the
 * 1-based position of the first block that mentions the URL, or 0. Every backend call builds a
 * form body and posts it with NewC.POST_SITE_DATA_Cookie. Each value in that body, including
 * AppConfig.Token, goes through EncryptData.En with one shared Time. The JSON reply is then read
 * for Code, Msg or List.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using LinkArtifact.Common;
using LinkArtifact.Model;
using System.Net;
using System.Windows.Forms;

namespace LinkArtifact.Dal.Tools
{
    public static class BaiDuTop
    {
        /// <summary>
        /// 获取PC端百度用户，指定关键字指定网址搜索排名。
        /// </summary>
        /// <param name="Url">链接地址</param>
        /// <param name="Key">关键字</param>
        /// <returns></returns>
        public static int GetKeyTop(string Url, string Key)
        {
            // Any exception after the download, for example during matching, makes the method
            // report 0, the same as not found.
            try
            {
                string Data;

                WebDownload wc = new WebDownload();
                wc.Encoding = Encoding.UTF8;
                 Data="";
                // Up to four attempts: after the fourth failed download Data stays empty and the
                // method reports 0, as for a URL that is not found.
                int count = 0;
                while (true)
                {
                    try
                    {
                        // Only this single results page is searched, so a site placed after its
                        // last block is reported as 0.
                        Data = wc.DownloadString("http://www.baidu.com/s?rn=50&word=" + HttpUtility.UrlEncode(Key, Encoding.UTF8));
                        break; 
                    }
                    catch
                    {
                        count++;
                        if (count > 3)
                        {
                            break;
                        }
                    }
                }



                // Each match is one result block, from its result div through the closing tag
                // after c-tools. The match order is the rank order.
                MatchCollection mc = Regex.Matches(Data, "<div class=\"result[\\s\\S]+?c-tools[\\s\\S]+?</div>");



                int Number = 0;
                foreach (var match in mc)
                {
                    Number++;
                    // Bold tags are stripped first so that a highlighted fragment inside the shown
                    // address still matches Url as one string. For example, if the third block is
                    // the first to contain Url, the method returns 3.
                    if (match.ToString().Replace("<b>", "").Replace("</b>", "").Contains(Url))
                    {
                        return Number;
                    }
                }
                // 0 means the URL was not found in any block on the page.
                return 0;

            }
            catch { return 0; }
        }


        /// <summary>
        /// 获取移动端百度指定关键字指定网址搜索排名。
        /// </summary>
        /// <param name="Url">链接地址</param>
        /// <param name="Key">关键字</param>
        /// <returns></returns>
        public static int GetPhoneKeyTop(string Url, string Key)
        {
            try
            {
                string Data;

                WebDownload wc = new WebDownload();
                wc.Encoding = Encoding.UTF8;
                 Data="";
                // Uses the same four attempts as GetKeyTop, against the mobile site.
                int count = 0;
                while (true)
                {
                    try
                    {
                        Data = wc.DownloadString("http://wap.baidu.com/s?word=" + HttpUtility.UrlEncode(Key, Encoding.UTF8));
                        break;

                    }
                    catch
                    {
                        count++;
                        if (count > 3)
                        {
                            break;
                        }
                    }
                }




                // A mobile result block is a result div that carries a mu':' entry; blocks without
                // it are neither counted nor searched.
                MatchCollection mc = Regex.Matches(Data, "<div class=\"result.*?mu':'[\\s\\S]+?</div>");



                int Number = 0;
                foreach (var match in mc)
                {
                    Number++;
                    // Uses the same bold stripping and 1-based counting as GetKeyTop.
                    if (match.ToString().Replace("<b>", "").Replace("</b>", "").Contains(Url))
                    {
                        return Number;
                    }
                }
                return 0;

            }
            catch { return 0; }
        }


        /// <summary>
        /// 获取搜狗指定关键字指定网址搜索排名。
        /// </summary>
        /// <param name="Url">链接地址</param>
        /// <param name="Key">关键字</param>
        /// <returns></returns>
        public static int GetSoGouKeyTop(string Url, string Key)
        {
            try
            {
                string Data;

                WebDownload wc = new WebDownload();
                wc.Encoding = Encoding.UTF8;
                 Data="";
                int count = 0;
                while (true)
                {
                    try
                    {
                        Data = wc.DownloadString("http://www.sogou.com/web?num=100&query=" + HttpUtility.UrlEncode(Key, Encoding.UTF8));
                        break;

                    }
                    catch
                    {
                        count++;
                        if (count > 3)
                        {
                            break;
                        }
                    }
                }



                // A block runs from a <!-- a --> comment through the fb div to the next <!-- z -->
                // comment.
                MatchCollection mc = Regex.Matches(Data, "<!-- a -->[\\s\\S]+?<div class=\"fb\">[\\s\\S]+?<!-- z -->");



                int Number = 0;
                foreach (var match in mc)
                {
                    // Matches shorter than 20 characters are skipped and do not advance Number.
                    // For example, blocks of length 500, 15 and 600 with Url in the third give
                    // rank 2.
                    if (match.ToString().Length >= 20)
                    {
                        Number++;
                        if (match.ToString().Replace("<b>", "").Replace("</b>", "").Contains(Url))
                        {
                            return Number;
                        }
                    }
                }

                // 0 covers both an absent URL and a page on which every block was under 20
                // characters.
                return 0;

            }
            catch { return 0; }
        }


        /// <summary>
        /// 获取360指定关键字指定网址搜索排名。
        /// </summary>
        /// <param name="Url">链接地址</param>
        /// <param name="Key">关键字</param>
        /// <returns></returns>
        public static int Get360Top(string Url, string Key)
        {
            try
            {
                string Data = "";

                // Unlike the other rank methods, this one creates a fresh WebDownload on each
                // attempt. It makes the same four attempts.
                int count = 0;
                while (true)
                {
                    try
                    {

                        WebDownload wc = new WebDownload();
                        wc.Encoding = Encoding.UTF8;
                        Data = wc.DownloadString("http://www.so.com/s?sx_mode=2&q=" + HttpUtility.UrlEncode(Key, Encoding.UTF8));
                        break;

                    }
                    catch
                    {
                        count++;
                        if (count > 3)
                        {
                            break;
                        }
                    }
                }


                // Each res-list list item counts as one result.
                MatchCollection mc = Regex.Matches(Data, "<li.*?class=\"res-list\"[\\s\\S]+?</li>");



                int Number = 0;
                foreach (var match in mc)
                {
                    Number++;
                    // Only what NewC.GetString returns for the <cite> and </cite> markers is
                    // tested. Url appearing elsewhere in the block, such as in the snippet, does
                    // not count.
                    if (NewC.GetString(match.ToString().Replace("<b>", "").Replace("</b>", ""), "<cite>", "</cite>", false, 0).Contains(Url))
                    {
                        return Number;
                    }
                }
                return 0;

            }
            catch { return 0; }
        }




        /// <summary>
        /// 添加排名查询关键字
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="WebID"></param>
        /// <returns></returns>
        public static ReturnData Add(string Key, int WebID)
        {
            ReturnData rd = new ReturnData();
            // On any failure, rd is returned with whatever was set before the exception; an
            // unreachable backend leaves both fields at their defaults.
            try
            {

                // Time is now plus five minutes as an int. It is sent in clear as the time field
                // and passed to EncryptData.En for every other value, so all fields of one request
                // share it.
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string PostDataString = "time=" + Time + "&token=" + EncryptData.En(AppConfig.Token, Time) + "&Key=" + EncryptData.En(Key, Time) + "&WebID=" + EncryptData.En(WebID.ToString(), Time);
                string returnString;
                NewC.POST_SITE_DATA_Cookie(AppConfig.BaiduKeyInfo_AddKey, AppConfig.BaiduKeyInfo_AddKey, "", "", false, false, new CookieContainer(),
                                PostDataString, true, out returnString, 30000);
                Dictionary<string, object> data = new JsonToDictionary().ToDictionary(returnString);
                // Code is parsed from its string form, so a non-integer Code jumps to the catch
                // and Msg stays unset.
                rd.Code = int.Parse(data["Code"].ToString());
                rd.Msg = data["Msg"].ToString();
            }
            catch { }
            return rd;
        }

        /// <summary>
        /// 添加监测网页
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        public static ReturnData AddWeb(string Name)
        {
            ReturnData rd = new ReturnData();
            try
            {
                // Follows the same request pattern and error handling as Add; the Name argument is
                // sent as the Url field.
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string PostDataString = "time=" + Time + "&token=" + EncryptData.En(AppConfig.Token, Time) + "&Url=" + EncryptData.En(Name, Time);
                string returnString;
                NewC.POST_SITE_DATA_Cookie(AppConfig.BaiduKeyInfoAddWeb, AppConfig.BaiduKeyInfoAddWeb, "", "", false, false, new CookieContainer(),
                                PostDataString, true, out returnString, 30000);
                Dictionary<string, object> data = new JsonToDictionary().ToDictionary(returnString);
                rd.Code = int.Parse(data["Code"].ToString());
                rd.Msg = data["Msg"].ToString();
            }
            catch { }
            return rd;
        }

        /// <summary>
        /// 删除指定的关键字深度监测信息
        /// </summary>
        /// <param name="KeyID"></param>
        /// <returns></returns>
        public static ReturnData Del(int KeyID)
        {
            // There is no try block here, so network, JSON or missing-key errors reach the caller
            // instead of a default ReturnData.
            ReturnData rd = new ReturnData();
            string returnString;
            int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string PostDataString = "time=" + Time + "&token=" + EncryptData.En(AppConfig.Token, Time) + "&KeyID=" + EncryptData.En(KeyID.ToString(), Time);
            NewC.POST_SITE_DATA_Cookie(AppConfig.BaiDuKeyInfo_DelKey, AppConfig.BaiDuKeyInfo_DelKey, "", "", false, false, new CookieContainer(),
                          PostDataString, true, out returnString, 30000);
            Dictionary<string, object> data = new JsonToDictionary().ToDictionary(returnString);
            rd.Code = int.Parse(data["Code"].ToString());
            rd.Msg = data["Msg"].ToString();
            return rd;
        }

        /// <summary>
        /// 以App的形式设置关键字排名 不受网页刷新次数限制
        /// </summary>
        /// <param name="KeyID"></param>
        /// <param name="BaiDuTop"></param>
        /// <param name="BaiDuPhoneTop"></param>
        /// <param name="A360Top"></param>
        /// <param name="SoGouTop"></param>
        /// <param name="PCIndex"></param>
        /// <param name="PhoneIndex"></param>
        /// <returns></returns>
        public static ReturnData SetKeyTopInfo(int KeyID, int BaiDuTop, int BaiDuPhoneTop, int A360Top, int SoGouTop, int PCIndex, int PhoneIndex)
        {
            // Like Del, this method lets exceptions reach the caller. The fields are posted in a
            // different order from the parameters, but each is sent under its own name.
            ReturnData rd = new ReturnData();
            string returnString;
            int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string PostDataString = "time=" + Time + "&token=" + EncryptData.En(AppConfig.Token, Time) +
                "&KeyID=" + EncryptData.En(KeyID.ToString(), Time) +
                "&BaiDuTop=" + EncryptData.En(BaiDuTop.ToString(), Time) +
                "&PCIndex=" + EncryptData.En(PCIndex.ToString(), Time) +
                "&PhoneIndex=" + EncryptData.En(PhoneIndex.ToString(), Time) +
                "&BaiDuPhoneTop=" + EncryptData.En(BaiDuPhoneTop.ToString(), Time) +
                "&A360Top=" + EncryptData.En(A360Top.ToString(), Time) +
                "&SoGouTop=" + EncryptData.En(SoGouTop.ToString(), Time);
            NewC.POST_SITE_DATA_Cookie(AppConfig.BaiDuKeyInfoSetIndexInfo, AppConfig.BaiDuKeyInfoSetIndexInfo, "", "", false, false, new CookieContainer(),
                                PostDataString, true, out returnString, 30000);
            Dictionary<string, object> data = new JsonToDictionary().ToDictionary(returnString);
            rd.Code = int.Parse(data["Code"].ToString());
            rd.Msg = data["Msg"].ToString();
            return rd;
        }


        /// <summary>
        /// 获取监测网页列表
        /// </summary>
        /// <returns></returns>
        public static List<WebInfo> GetWebList()
        {
            List<WebInfo> wis = new List<WebInfo>();
            // An error stops the row loop, and the WebInfo items added before it are returned. An
            // unreachable backend yields an empty list.
            try
            {
                string returnString;
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string PostDataString = "time=" + Time + "&token=" + EncryptData.En(AppConfig.Token, Time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.BaiDuKeyInfoGetWebList, AppConfig.BaiDuKeyInfoGetWebList, "", "", false, false, new CookieContainer(),
                                PostDataString, true, out returnString, 30000);
                Dictionary<string, object> data = new JsonToDictionary().ToDictionary(returnString);
                // If the reply has no List key, or its value is not a List<Dictionary<string,
                // object>>, the exception goes to the catch.
                List<Dictionary<string, object>> datalist = (List<Dictionary<string, object>>)data["List"];
                foreach (Dictionary<string, object> row in datalist)
                {

                    WebInfo wi = new WebInfo();
                    wi.ID = Convert.ToInt32(row["ID"]);
                    wi.Url = row["Url"].ToString();
                    wi.Name = row["Name"].ToString();
                    // Count and Time are converted from their string form, so the reply may carry
                    // them as numbers or as numeric strings.
                    wi.Count = Convert.ToInt32(row["Count"].ToString());
                    wi.Time = Convert.ToInt32(row["Time"].ToString());
                    wis.Add(wi);
                }
            }
            catch { }
            return wis;
        }

        /// <summary>
        /// 获取指定网站下的指数监测统计
        /// </summary>
        /// <param name="WebID"></param>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <returns></returns>
        public static List<BaiDuTopInfo> GetKeyInfo(int WebID, int StartTime, int EndTime)
        {
            List<BaiDuTopInfo> bdtops = new List<BaiDuTopInfo>();
            try
            {
                string returnString;
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                // StartTime and EndTime are encrypted with the same Time as the other fields and
                // sent as given.
                string PostDataString = "time=" + Time + "&token=" + EncryptData.En(AppConfig.Token, Time) + "&WebID=" + EncryptData.En(WebID.ToString(), Time) + "&StartTime=" + EncryptData.En(StartTime.ToString(), Time) + "&EndTime=" + EncryptData.En(EndTime.ToString(), Time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.BaiduKeyInfoGetKeyInfo, AppConfig.BaiduKeyInfoGetKeyInfo, "", "", false, false, new CookieContainer(),
                                PostDataString, true, out returnString, 30000);
                Dictionary<string, object> data = new JsonToDictionary().ToDictionary(returnString);
                List<Dictionary<string, object>> datalist = (List<Dictionary<string, object>>)data["List"];
                foreach (Dictionary<string, object> row in datalist)
                {
                    BaiDuTopInfo bdtop = new BaiDuTopInfo();
                    // Reply keys map onto BaiDuTopInfo as Key to Name, Top to BaiduPc and PhoneTop
                    // to BaiduPhone; the index fields are not read here.
                    bdtop.Name = row["Key"].ToString();
                    bdtop.BaiduPc = Convert.ToInt32(row["Top"].ToString());
                    bdtop.BaiduPhone = Convert.ToInt32(row["PhoneTop"].ToString());
                    bdtop.SoGouTop = Convert.ToInt32(row["SoGouTop"].ToString());
                    bdtop.A360Top = Convert.ToInt32(row["A360Top"].ToString());
                    bdtop.Time = Convert.ToInt32(row["Time"].ToString());
                    bdtops.Add(bdtop);
                }
            }
            catch { }
            return bdtops;
        }

        /// <summary>
        /// 获取指定网页监测关键字
        /// </summary>
        /// <param name="WebID"></param>
        /// <returns></returns>
        public static List<WebInfo> GetKeyList(int WebID)
        {
            List<WebInfo> wis = new List<WebInfo>();
            try
            {
                string returnString;
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                // The site id is sent as lowercase webid, unlike WebID in Add and GetKeyInfo.
                string PostDataString = "time=" + Time + "&token=" + EncryptData.En(AppConfig.Token, Time) + "&webid=" + EncryptData.En(WebID.ToString(), Time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.BaiduKeyInfoGetKeyList, AppConfig.BaiduKeyInfoGetKeyList, "", "", false, false, new CookieContainer(),
                                PostDataString, true, out returnString, 30000);
                Dictionary<string, object> data = new JsonToDictionary().ToDictionary(returnString);
                List<Dictionary<string, object>> datalist = (List<Dictionary<string, object>>)data["List"];
                foreach (Dictionary<string, object> row in datalist)
                {
                    WebInfo wi = new WebInfo();
                    wi.ID = Convert.ToInt32(row["ID"]);
                    // WebInfo is reused for keywords: Name holds the keyword from the Key field,
                    // and Url is left unset.
                    wi.Name = row["Key"].ToString();
                    wi.Count = Convert.ToInt32(row["Count"].ToString());
                    wi.Time = Convert.ToInt32(row["Time"].ToString());
                    wis.Add(wi);
                }
            }
            catch { }
            return wis;
        }

        /// <summary>
        /// 获取指定网站监测的关键字最后一次监测数据
        /// </summary>
        /// <param name="WebID"></param>
        /// <returns></returns>
        public static List<BaiDuTopInfo> GetSearchInfo(int WebID)
        {
            List<BaiDuTopInfo> bdtops = new List<BaiDuTopInfo>();
            // Shares GetWebList's behaviour on error: rows added before a failure are still
            // returned.
            try
            {
                string returnString;
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string PostDataString = "time=" + Time + "&token=" + EncryptData.En(AppConfig.Token, Time) + "&webid=" + EncryptData.En(WebID.ToString(), Time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.BaiDuKeyInfoGetSearchInfo, AppConfig.BaiDuKeyInfoGetSearchInfo, "", "", false, false, new CookieContainer(), PostDataString, true, out returnString, 30000);
                Dictionary<string, object> data = new JsonToDictionary().ToDictionary(returnString);
                List<Dictionary<string, object>> datalist = (List<Dictionary<string, object>>)data["List"];
                foreach (Dictionary<string, object> row in datalist)
                {
                    BaiDuTopInfo bdtop = new BaiDuTopInfo();
                    // ID has no null check, so a missing or null ID ends parsing at that row.
                    bdtop.ID = Convert.ToInt32( row["ID"].ToString());

                    // Each value falls back to 0 when it is null or empty. Any other text that
                    // Convert.ToInt32 rejects throws and ends the loop with the rows added so far.
                    bdtop.PcIndex = (row["PcIndex"] == null || row["PcIndex"].ToString() == "") ? 0 : Convert.ToInt32(row["PcIndex"]);
                    bdtop.PhoneIndex = (row["PhoneIndex"] == null || row["PhoneIndex"].ToString() == "") ? 0 : Convert.ToInt32(row["PhoneIndex"]);
                    bdtop.BaiduPc = (row["BaiduPCTop"] == null || row["BaiduPCTop"].ToString() == "") ? 0 : Convert.ToInt32(row["BaiduPCTop"]);
                    bdtop.BaiduPhone = (row["BaiduPhoneTop"] == null || row["BaiduPhoneTop"].ToString() == "") ? 0 : Convert.ToInt32(row["BaiduPhoneTop"]);
                    // The reply key 360Top fills A360Top.
                    bdtop.A360Top = (row["360Top"] == null || row["360Top"].ToString() == "") ? 0 : Convert.ToInt32(row["360Top"]);
                    bdtop.SoGouTop = (row["SoGouTop"] == null || row["SoGouTop"].ToString() == "") ? 0 : Convert.ToInt32(row["SoGouTop"]);

                    // The Old-prefixed reply fields are read into the matching Old properties
                    // under the same null-or-empty rule.
                    bdtop.OldBaiduPc = (row["OldBaiduPCTop"] == null || row["OldBaiduPCTop"].ToString() == "") ? 0 : Convert.ToInt32(row["OldBaiduPCTop"]);
                    bdtop.OldBaiduPhone = (row["OldBaiduPhoneTop"] == null || row["OldBaiduPhoneTop"].ToString() == "") ? 0 : Convert.ToInt32(row["OldBaiduPhoneTop"]);
                    bdtop.OldA360Top = (row["Old360Top"] == null || row["Old360Top"].ToString() == "") ? 0 : Convert.ToInt32(row["Old360Top"]);
                    bdtop.OldSoGouTop = (row["OldSoGouTop"] == null || row["OldSoGouTop"].ToString() == "") ? 0 : Convert.ToInt32(row["OldSoGouTop"]);


                    // Name becomes empty when it is null.
                    bdtop.Name =(row["Name"]==null )?"":row["Name"].ToString();




                    bdtops.Add(bdtop);
                }
            }
            catch { }
            return bdtops;
        }

    }
}
