/*
 * Sends the two registration calls: one asks the service for a code for a phone number, and the
 * other submits the new account along with a code. Neither body carries the session token; both
 * encode each field against one shared Time value and read Code and Msg from the reply. Neither
 * call catches exceptions, so request or parse failures reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinkArtifact.Common;
using System.Net;

namespace LinkArtifact.Dal.API
{
    /// <summary>
    /// 用户注册
    /// </summary>
    public static class Reg
    {
        /// <summary>
        /// 注册会员
        /// </summary>
        /// <param name="UserName">用户名</param>
        /// <param name="PassWord">密码</param>
        /// <param name="Mail">邮箱</param>
        /// <param name="QQ">QQ</param>
        /// <param name="Tel">电话</param>
        /// <param name="Code">验证码</param>
        /// <returns></returns>
        public static ReturnData Go(string UserName, string PassWord, string Mail, long QQ, long Tel,string Code)
        {
            ReturnData ReData = new ReturnData();
            int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // QQ and Tel are longs, so they are sent as their decimal digits, and a leading zero
            // or plus sign cannot be passed through them. A null string argument makes ToString
            // throw before the request is sent.
            string PostData = "time=" + Time + "&UserName=" + EncryptData.En(UserName.ToString(), Time) + "&PassWord=" + EncryptData.En(PassWord.ToString(), Time) + "&Mail=" + EncryptData.En(Mail.ToString(), Time) + "&QQ=" + EncryptData.En(QQ.ToString(), Time) + "&Tel=" + EncryptData.En(Tel.ToString(), Time) + "&Code=" + EncryptData.En(Code.ToString(), Time);
            string Result;

            NewC.POST_SITE_DATA_Cookie(AppConfig.Reg, AppConfig.Reg, "", "", false, false, new CookieContainer(), PostData, true, out Result, 30000);

            Dictionary<string, object> Dic = new JsonToDictionary().ToDictionary(Result);
            ReData.Code = int.Parse(Dic["Code"].ToString());
            ReData.Msg = Dic["Msg"].ToString();
            return ReData;
        }

        /// <summary>
        /// 发送验证码
        /// </summary>
        /// <returns></returns>
        public static ReturnData SendRegCode(long Tel)
        {
            ReturnData ReData = new ReturnData();
            int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // The body holds only time and the encoded Tel, with no user name or token.
            string PostData = "time=" + Time + "&Tel=" + EncryptData.En(Tel.ToString(), Time);
            string Result;

            NewC.POST_SITE_DATA_Cookie(AppConfig.SendRegCode, AppConfig.SendRegCode, "", "", false, false, new CookieContainer(), PostData, true, out Result, 30000);

            Dictionary<string, object> Dic = new JsonToDictionary().ToDictionary(Result);

            // int.Parse throws if Code is absent or not integer text, and that exception goes to
            // the caller.
            ReData.Code = int.Parse(Dic["Code"].ToString());
            ReData.Msg = Dic["Msg"].ToString();
            return ReData;
        }
    }
}
