/*
 * Posts one keyword and the token, both encrypted with the same time value, to the add-key
 * endpoint, and returns the server's Code and Msg.
 */
using LinkArtifact.Common;
using System.Collections.Generic;
using System.Net;

namespace LinkArtifact.Dal.API
{
    public static class BaiDuKeyInfo
    {
        /// <summary>
        /// 从NB大表添加关键字
        /// </summary>
        /// <param name="Key">关键字</param>
        /// <returns></returns>
        public static ReturnData AddKey(string Key)
        {
            string HTML;
            int Int_Time = NewC.ConvertDateTimeInt(System.DateTime.Now.AddMinutes(5));
            string PostString = string.Format("time={0}&token={1}&key={2}", Int_Time.ToString(),
                 EncryptData.En(AppConfig.Token, Int_Time), EncryptData.En(Key, Int_Time));

            NewC.POST_SITE_DATA_Cookie(AppConfig.BaiduKeyInfo_AddKey, AppConfig.BaiduKeyInfo_AddKey, "", "", false, false, new CookieContainer(), PostString, true, out HTML, 30000);
        

            Dictionary<string, object> Dic_Json = new JsonToDictionary().ToDictionary(HTML);
            
            return new ReturnData()
            {
                Msg = Dic_Json["Msg"].ToString(),
                Code =System.Convert.ToInt32(Dic_Json["Code"])
            };
        }


    }
}
