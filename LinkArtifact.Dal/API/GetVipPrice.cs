/*
 * Loads membership prices with a plain GET to the host's GetVipPrice path, without the time value,
 * encryption or token the other requests use, and stores them in AppConfig.VipPrice.
 */
using LinkArtifact.Common;
using LinkArtifact.Model;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace LinkArtifact.Dal.API
{
    /// <summary>
    /// VIP价格
    /// </summary>
    public static class GetVipPrice
    {
        /// <summary>
        /// 获取Vip价格
        /// </summary>
        public static void Get()
        {
            List<VipPrice> List = new List<VipPrice>();
            try
            {
                WebClient WC = new WebClient();
                // The row keys are Chinese field names, so the body is decoded as UTF-8 for those
                // lookups to match.
                WC.Encoding = Encoding.UTF8;
                var HTML = WC.DownloadString(AppConfig.Host + "/ClientAPI/GetVipPrice/Get");
                Dictionary<string, object> Dic_Json = new JsonToDictionary().ToDictionary(HTML);
                foreach (Dictionary<string, object> dic in (List<Dictionary<string, object>>)Dic_Json["List"])
                {
                    VipPrice Price = new VipPrice();
                    Price.Name = dic["名称"].ToString();
                    Price.OldPrice = dic["原价"].ToString();
                    Price.Price = dic["现价"].ToString();
                    Price.Point = dic["积分"].ToString();
                    List.Add(Price);
                }
            }
            catch { }
            // This assignment is outside the try, so the shared list is always replaced: a failed
            // download gives an empty list and a bad row a partial one, never the previous prices.
            AppConfig.VipPrice = List;
        }
    }
}
