/*
 * Reads how popular a keyword is on 360 and how many pages Baidu and 360 report for a URL.
 * Get360Index asks the backend first. It falls back to Get360IndexData, which scrapes the 360
 * index site, and then posts the fresh figure back to the same endpoint. GetBaiDuRecord and
 * Get360Record scrape the engines' results pages and pull the count out of their wording, with -1
 * meaning no figure was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Web;
using LinkArtifact.Common;
using System.Net;

namespace LinkArtifact.Dal.Tools
{
    public  static class Key
    {
        /// <summary>
        /// 获取360关键字热度
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static int Get360IndexData(string Key)
        {
            // count tallies failed attempts. After the fourth failure it exceeds 3 and the method
            // returns -1.
            int count = 0;

            while (true)
            {
                try
                {


                    System.Net.WebClient wc = new WebDownload();
                    wc.Encoding = Encoding.UTF8;
                    string html = NewC.GetString(wc.DownloadString("http://index.haosou.com/index.php?a=overviewJson&q=" + HttpUtility.UrlEncode(Key, Encoding.UTF8) + "&area=%E5%85%A8%E5%9B%BD"), "\"week_index\":", ",", false, 0);
                    int Number = 0;
                    // Text that is not an integer leaves Number at 0, which is returned without a
                    // retry, unlike a failed download.
                    int.TryParse(html, out   Number);
                  return    Number;

   
                }
                catch
                {
                    count++;

                    if (count > 3)
                    {
                        return -1;
                    }
                }
            }

          
         
        }



        /// <summary>
        /// 获取360热度
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static int Get360Index(string Key)
        {

            try
            {
                string returnString;
                int Number = 0;
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                // The first post sends the keyword with a fixed Number, and the reply decides
                // whether a fresh scrape is needed.
                string PostDataString = "time=" + Time + "&Key=" + EncryptData.En(Key, Time) + "&Number=" + EncryptData.En("-10086", Time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.Tools_A360Index, AppConfig.Tools_A360Index, "", "", false, false, new CookieContainer(), PostDataString, true, out returnString, 30000);
                Dictionary<string, object> data = new JsonToDictionary().ToDictionary(returnString);
                // A positive Number from the backend is used as is, unless the reply's own Time
                // field equals 1, in which case the keyword is scraped again. That Time is a reply
                // field, not the local Time.
                if (int.TryParse(data["Number"].ToString(), out Number))
                {
                    if (Number > 0)
                    {
                        if (Convert.ToInt32(data["Time"]) == 1)
                        {

                            int index = Get360IndexData(Key);
                            // If the new scrape returns -1, the backend's Number is returned and
                            // nothing is posted back.
                            if (index > -1)
                            {
                                Number = index;
                                PostDataString = "time=" + Time + "&Key=" + EncryptData.En(Key, Time) + "&Number=" + EncryptData.En(Number.ToString(), Time);
                                NewC.POST_SITE_DATA_Cookie(AppConfig.Tools_A360Index, AppConfig.Tools_A360Index, "", "", false, false, new CookieContainer(), PostDataString, true, out returnString, 30000);
                                return Number;

                            }
                            else
                                return Number;

                        
                        }
                        else
                        {
                            return Number;
                        }
                    }
                }
                // Reached when Number is missing, unparsable, zero or negative. The scraped value
                // is posted and returned even when it is -1.
                Number = Get360IndexData(Key);
                PostDataString = "time=" + Time + "&Key=" + EncryptData.En(Key, Time) + "&Number=" + EncryptData.En(Number.ToString(), Time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.Tools_A360Index, AppConfig.Tools_A360Index, "", "", false, false, new CookieContainer(), PostDataString, true, out returnString, 30000);
                return Number;
            }
            catch { }
            // Any exception, such as a reply without Number, gives 0.
            return 0;
        }

  





        /// <summary>
        /// 获取百度收录
        /// </summary>
        /// <param name="URL"></param>
        /// <returns></returns>
        public static int GetBaiDuRecord(string URL ,out int Site)
        {

            string URL_BaiDu =  "http://www.baidu.com/s?wd=" + HttpUtility.UrlEncode(URL, Encoding.UTF8);
            Site = 0;
            // A redirect or any exception runs the loop again, up to four passes in all; after
            // the fourth the method returns -1, as for no figure.
            for (int count = 0; count < 4; count++)
            {
                try
                {
                 
                    string HTML;
                    NewC.GET_HTTP(URL_BaiDu, "", "", "", false, new CookieContainer(), true, out HTML);

                    // A page under 1000 characters that carries a meta refresh is treated as a
                    // redirect. Its url= target, found without regard to case and taken as the page
                    // writes it, becomes the next request.
                    if (HTML.ToLower().Contains("<meta http-equiv=\"refresh\"") && HTML.Length < 1000)
                    {
                        URL_BaiDu = NewC.GetString(HTML, "url=", "\"", true, 0);
                        continue;
                    }
                    string page = HTML;

                    // Three pairs of page phrases mark a no-result page and give 0, with Site left
                    // at 0.
                    if (HTML.Contains("没有找到与") && HTML.Contains("相关的网页"))
                    {
                        return 0;
                    }
                    if (HTML.Contains("检查输入是否正确") && HTML.Contains("如网页存在，请"))
                    {
                        return 0;
                    }
                    if (HTML.Contains("没有找到该URL") && HTML.Contains("您可以直接访问"))
                    {
                        return 0;

                    }

                    MatchCollection mc = Regex.Matches(page, "<table id=\"[\\s\\S]+?</table>");
                    // Site counts the table blocks that have an id plus the 推广 links.
                    Site = mc.Count;


                    mc = Regex.Matches(page, "<a href=\"http://e.baidu.com/\\?id=1\" target=\"_blank\" class=\"m\">推广</a>");
                    Site = Site + mc.Count;




                    // The count is read after 找到相关结果数 up to 个, with commas and 约 removed, so
                    // 约1,230 becomes 1230. If that text is empty, the 找到相关结果约 wording is tried
                    // instead.
                    HTML = NewC.GetString(page, "找到相关结果数", "个", false, 0).Replace(",", "").Replace("约", "");


                    if (HTML == "")
                    {
                        HTML = NewC.GetString(page, "找到相关结果约", "个", false, 0).Replace(",", "").Replace("约", "");
                    }

                    try
                    {
                        // If the text is still not a number, the count is taken from the 该网站共有 …
                        // 个网页被 wording with HTML tags stripped.
                        Convert.ToInt64(HTML);

                    }
                    catch
                    {
                        HTML = NewC.GetString(page, "该网站共有", "个网页被", false, 0).Replace(",", "");
                        HTML = Regex.Replace(HTML, "<[\\s\\S]+?>", "");

                    }




                    // Empty text gives -1. A value that Convert.ToInt32 rejects throws and
                    // starts the next pass.
                    return HTML == string.Empty ? -1 : Convert.ToInt32(HTML);
                }
                catch (Exception)
                { 
                
                }
            }


          
            return -1;
        }


        /// <summary>
        /// 获取360收录
        /// </summary>
        /// <returns></returns>
        public static int Get360Record(string URL)
        {

            try
            {

       
         
                string html;
                NewC.GET_HTTP("http://www.haosou.com/s?ie=utf-8&shb=1&src=360sou_home&q=" + HttpUtility.UrlEncode(URL, Encoding.UTF8), "http://www.haosou.com/", "", "", false, new CookieContainer(), false, out html);




                // The figure between 找到相关结果约 and 个 has spaces and commas removed, so 1,234 becomes
                // 1234. A missing figure or any error gives -1.
                html = NewC.GetString(html, "找到相关结果约", "个", false, 0).Replace(" ", "").Replace(",", "");


                if (string.IsNullOrEmpty(html)) { return -1; }
                return Convert.ToInt32(html);
            }
            catch { return -1; }
        }
    }
}
