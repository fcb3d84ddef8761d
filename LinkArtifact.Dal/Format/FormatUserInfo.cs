/*
 * Fills a UserInfo from the user-data reply by cutting each value out of the raw text with
 * NewC.GetString, without a JSON parser. The markers depend on the key names and on the
 * punctuation that follows each value. Any failure replaces Code and Msg with a connection-error
 * result.
 */
using System;
using System.Text;
using LinkArtifact.Common;
using System.Windows.Forms;
using LinkArtifact.Model;

namespace LinkArtifact.Dal.Format
{
    public static class FormatUserInfo
    {

        
        public static UserInfo Format(string Data)
        {
            UserInfo ret = new UserInfo();

            try
            {
                // Numeric fields run from "Name": to the next comma and must convert to Int32. If
                // one fails, parsing stops and the catch overwrites Code and Msg, leaving the
                // fields set before it.
                ret.Code = Convert.ToInt32(NewC.GetString(Data, "\"Code\":", ",", false, 0));
                ret.LastLoginTime = Convert.ToInt32(NewC.GetString(Data, "\"LastLoginTime\":", ",", false, 0));
                ret.LoginTime = Convert.ToInt32(NewC.GetString(Data, "\"LoginTime\":", ",", false, 0));
                ret.Status = Convert.ToInt32(NewC.GetString(Data, "\"Status\":", ",", false, 0));
                ret.Time = Convert.ToInt32(NewC.GetString(Data, "\"Time\":", ",", false, 0));

                // Text fields run from "Name":" to the next ", pair.
                ret.Msg = NewC.GetString(Data, "\"Msg\":\"", "\",", false, 0);
                // A non-empty ImageUrl is prefixed with AppConfig.Host. Then escaped \/ sequences
                // and any remaining backslashes become forward slashes.
                ret.ImageUrl = NewC.GetString(Data, "\"ImageUrl\":\"", "\",", false, 0)!="" ?AppConfig.Host+NewC.GetString(Data, "\"ImageUrl\":\"", "\",", false, 0):"";
                ret.ImageUrl = ret.ImageUrl.Replace("\\/", "/").Replace("\\", "/");
               
                ret.LastLoginIP = NewC.GetString(Data, "\"LastLoginIP\":\"", "\",", false, 0);
                ret.Mail = NewC.GetString(Data, "\"Mail\":\"", "\",", false, 0);
                ret.PayAccount = NewC.GetString(Data, "\"PayAccount\":\"", "\",", false, 0);
                ret.Tel = NewC.GetString(Data, "\"Tel\":\"", "\",", false, 0);
                ret.QQ = NewC.GetString(Data, "\"QQ\":\"", "\",", false, 0);
                ret.ID = Convert.ToInt32(NewC.GetString(Data, "\"ID\":", ",", false, 0));
                ret.Level = Convert.ToInt32(NewC.GetString(Data, "\"Level\":", ",", false, 0));
                ret.LevelTime = Convert.ToInt32(NewC.GetString(Data, "\"LevelTime\":", ",", false, 0));
                ret.AdminID = Convert.ToInt32(NewC.GetString(Data, "\"AdminID\":", ",", false, 0));
                ret.SMSNumber = Convert.ToInt32(NewC.GetString(Data, "\"SMSNumber\":", ",", false, 0));
                // UserName ends at "} rather than ", so it is found only when it is the last field
                // of the object.
                ret.UserName = NewC.GetString(Data, "\"UserName\":\"", "\"}", false, 0);
                // WxOpenID is reduced to whether its value is non-empty.
                ret.WxOpenID = !(NewC.GetString(Data, "\"WxOpenID\":\"", "\",", false, 0)=="");
                

           
            }
            catch
            {
                ret.Code = -1;
                ret.Msg = "无法连接到登陆服务器，请稍后再试";
            }

            return ret;
        }

    }
}
