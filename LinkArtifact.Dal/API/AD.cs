/*
 * Fetches announcements: posts an empty body to AppConfig.ApplyTask_AD and turns each row of the
 * reply's List into a Bulletin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinkArtifact.Common;
using LinkArtifact.Model;
using System.Windows.Forms;
using System.Net;

namespace LinkArtifact.Dal.API
{
    public static class AD
    {

        public static List<Bulletin> GetApplyTask()
        {
            List<Bulletin> bulletins = new List<Bulletin>();

            int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));



            string returnString;
            string PostDataString = "";
            // Nothing here catches exceptions, so a failed post, a reply without List, or a row
            // missing a field throws to the caller.
            NewC.POST_SITE_DATA_Cookie(AppConfig.ApplyTask_AD, AppConfig.ApplyTask_AD, "", "", false, false, new CookieContainer(),
                              PostDataString, true, out returnString, 30000);
            Dictionary<string, object> data = new JsonToDictionary().ToDictionary(returnString);

            List<Dictionary<string, object>> datalist = (List<Dictionary<string, object>>)data["List"];

            foreach (Dictionary<string, object> row in datalist)
            {

                Bulletin bulletin = new Bulletin();
                // Each row needs Data, ID, Status, Time, Title and Top; the numeric ones are
                // converted from their string form.
                bulletin.Data = row["Data"].ToString();
                bulletin.ID = Convert.ToInt32(row["ID"].ToString());
                bulletin.Status = Convert.ToInt32(row["Status"].ToString());
                bulletin.Time = Convert.ToInt32(row["Time"].ToString());
                bulletin.Title = row["Title"].ToString();
                bulletin.Top = Convert.ToInt32(row["Top"].ToString());
                bulletins.Add(bulletin);
            }
            return bulletins;


        }
    }
}
