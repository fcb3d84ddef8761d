/*
 * Fetches the notice list using only the session token and turns each reply row into a PushInfo. A
 * failure in the request or in reading the reply's List yields an empty list, and a single bad row
 * is skipped without affecting the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinkArtifact.Common;
using System.Net;


namespace LinkArtifact.Dal.API
{
    /// <summary>
    /// 这是通知部分的
    /// </summary>
    public static class Push
    {
        /// <summary>
        /// 获取推送列表数据
        /// </summary>
        /// <returns></returns>
        public static List<Model.PushInfo> GetList()
        {
            List<Model.PushInfo> list = new List<Model.PushInfo>();
            try
            {
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string PostData = "time=" + Time + "&token=" + EncryptData.En(AppConfig.Token, Time);
                string Post;
                NewC.POST_SITE_DATA_Cookie(AppConfig.Push_Get, AppConfig.Push_Get, "", "", false, false, new CookieContainer(), PostData, true, out Post, 30000);

                JsonToDictionary jsondic = new JsonToDictionary();
                Dictionary<string, object> Dic = jsondic.ToDictionary(Post);

                // Unlike the paged project list, this reply's array is under List with a capital
                // L, and its row keys are uppercase.
                List<Dictionary<string, object>> List = (List<Dictionary<string, object>>)Dic["List"];
                foreach (Dictionary<string, object> Map in List)
                {

                    // Per-row try: a row with a missing key or a non-string TITLE, IMAGE, DATA or
                    // URL is skipped.
                    try
                    {
                        Model.PushInfo PushInfo = new Model.PushInfo();
                        PushInfo.Title = (string)Map["TITLE"];
                        PushInfo.Image = (string)Map["IMAGE"];
                        PushInfo.Data = (string)Map["DATA"];
                        PushInfo.Url = (string)Map["URL"];
                        // Convert.ToInt32 accepts a boxed number or numeric text and turns a null
                        // value into 0, so a row with a null ID is kept with ID 0.
                        PushInfo.ID = Convert.ToInt32(Map["ID"]);
                        PushInfo.Status = Convert.ToInt32(Map["STATUS"]);

                        list.Add(PushInfo);
                    }
                    catch
                    {
                    }
                }
            }
            catch { }

            // The list is returned even after an outer failure, so an empty result can mean no
            // notices or a failed request.
            return list;
        }
    }
}
