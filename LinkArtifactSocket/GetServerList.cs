/*
 * Posts an empty body to the configured server-list address and collects the Url value of each
 * entry in the reply's "list" array.
 */
using System.Collections.Generic;
using System.Linq;
using LinkArtifact.Common;

namespace LinkArtifactSocket
{
    class GetServerList
    {
        public static List<string> GetServerList_()
        {
            List<string> servers = new List<string>();
            // On any failure the catch returns whatever was collected so far, which may be an
            // empty list or the URLs added before a bad entry.
            try
            {
                string html;
                NewC.POST_SITE_DATA_Cookie(AppConfig.GetServerList, AppConfig.GetServerList, "", "", false, false, new System.Net.CookieContainer(), "", true, out html);
                Dictionary<string, object> dt = new JsonToDictionary().ToDictionary(html);
                List<Dictionary<string, object>> dics = (List<Dictionary<string, object>>)dt["list"];
                foreach (Dictionary<string, object> dic in dics)
                {
                    servers.Add(dic["Url"].ToString());
                }
            }
            catch { }
            return servers;
        }
    }
}
