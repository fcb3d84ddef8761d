/*
 * Wraps the account endpoints: reading the profile, changing and resetting the password, sending
 * codes by mail or phone, editing the profile and looking up a user name by URL. Most calls follow
 * one shape: each field is encoded against one Time value, the body is posted, Code and Msg are
 * parsed from the JSON reply, and any exception comes back as Code -1 with the exception's
 * message. Get differs: it fills its body from the AppConfig.GetUserInfoPostData template,
 * HTML-decodes the reply, hands it to FormatUserInfo.Format and catches nothing. The two send-code
 * calls take a user name plus a mail or phone, and the two SetNewPassWord calls take the same plus
 * a code and the new password.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinkArtifact.Model;
using LinkArtifact.Common;
using LinkArtifact.Dal.Format;
using System.Net;
using System.Web;

namespace LinkArtifact.Dal.API
{
    /// <summary>
    /// 用户API
    /// </summary>
    public static class User
    {
        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <returns>会员信息</returns>
        public static UserInfo Get()
        {
            int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string Result;
            // The body comes from the GetUserInfoPostData format string, with the encoded token as
            // {0} and Time as {1}, so the template must contain those two slots.
            NewC.POST_SITE_DATA_Cookie(AppConfig.GetUserInfoUrl, AppConfig.GetUserInfoUrl, "", "", false, false, new CookieContainer(), string.Format(AppConfig.GetUserInfoPostData, EncryptData.En(AppConfig.Token, Time), Time.ToString()), true, out Result, 30000);
            // The reply is HTML-decoded before parsing, so entities such as &amp; reach Format as
            // plain characters.
            Result = HttpUtility.HtmlDecode(Result);
            // There is no try here, so request or format errors reach the caller.
            return FormatUserInfo.Format(Result);
        }


        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="PassWord">旧密码</param>
        /// <param name="NewPassWord">新密码</param>
        /// <returns>返回信息</returns>
        public static ReturnData EditPassWord(string PassWord, string NewPassWord)
        {
            // Both passwords are MD5-hashed with the user name appended before encoding; for
            // example, password abc for user tom hashes the string abctom. These lines run before
            // the try, so if AppConfig.UserInfo is null the NullReferenceException reaches the
            // caller instead of becoming Code -1.
            PassWord = NewC.Get_MD5(PassWord + AppConfig.UserInfo.UserName, false);//给用户的密码加上用户名
            NewPassWord = NewC.Get_MD5(NewPassWord + AppConfig.UserInfo.UserName, false);//给用户的密码加上用户名
            ReturnData ReData = new ReturnData();
            try
            {
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string Result;
                // The body holds the two hashes and the session token; the plain passwords are not
                // sent, since both were replaced above.
                string PostData = "time=" + Time + "&password=" + EncryptData.En(PassWord, Time) + "&newpassword=" + EncryptData.En(NewPassWord, Time) + "&token=" + EncryptData.En(AppConfig.Token, Time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.User_EditPassWord, AppConfig.User_EditPassWord, "", "", false, false, new CookieContainer(), PostData, true, out Result, 30000);
                Dictionary<string, object> Dic = new JsonToDictionary().ToDictionary(Result);
                ReData.Code = int.Parse(Dic["Code"].ToString());
                ReData.Msg = Dic["Msg"].ToString();
            }
            catch (Exception ex)
            {
                // Any failure, including a reply missing Code or Msg, comes back as Code -1 with
                // the exception text as Msg.
                ReData.Code = -1;
                ReData.Msg = ex.Message.ToString();
            }
            return ReData;
        }

        /// <summary>
        /// 通过邮箱发验证码
        /// </summary>
        /// <param name="UserName">真实用户名</param>
        /// <param name="Mail">用户识别出来的邮箱</param>
        /// <returns>成功信息</returns>
        public static ReturnData SendMailCode(string UserName, string Mail)
        {
            ReturnData ReData = new ReturnData();
            try
            {
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string Result;
                // No token is sent, only the user name and mail, each encoded against Time.
                string PostData = "time=" + Time + "&username=" + EncryptData.En(UserName, Time) + "&mail=" + EncryptData.En(Mail, Time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.SendMailCode, AppConfig.SendMailCode, "", "", false, false, new CookieContainer(), PostData, true, out Result, 30000);

                Dictionary<string, object> Dic = new JsonToDictionary().ToDictionary(Result);
                ReData.Code = int.Parse(Dic["Code"].ToString());
                ReData.Msg = Dic["Msg"].ToString();
            }
            catch (Exception ex)
            {
                ReData.Code = -1;
                ReData.Msg = ex.Message.ToString();
            }
            return ReData;
        }

        /// <summary>
        /// 通过电话发验证码
        /// </summary>
        /// <param name="UserName">用户名</param>
        /// <param name="Tel">电话</param>
        /// <returns>返回信息</returns>
        public static ReturnData SendTelCode(string UserName, string Tel)
        {
            ReturnData ReData = new ReturnData();
            try
            {
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string Result;
                // Tel is a string here, unlike the long that Reg.SendRegCode takes, so it is sent
                // exactly as passed.
                string PostData = "time=" + Time + "&username=" + EncryptData.En(UserName, Time) + "&tel=" + EncryptData.En(Tel, Time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.SendTelCode, AppConfig.SendTelCode, "", "", false, false, new CookieContainer(), PostData, true, out Result, 30000);

                Dictionary<string, object> Dic = new JsonToDictionary().ToDictionary(Result);
                ReData.Code = int.Parse(Dic["Code"].ToString());
                ReData.Msg = Dic["Msg"].ToString();
            }
            catch (Exception ex)
            {
                ReData.Code = -1;
                ReData.Msg = ex.Message.ToString();
            }
            return ReData;
        }


        /// <summary>
        /// 通过邮箱重置密码
        /// </summary>
        /// <param name="NewPassWord">新密码</param>
        /// <param name="UserName">用户名</param>
        /// <param name="Mail">邮箱</param>
        /// <param name="Code">验证码</param>
        /// <returns>返回信息</returns>
        public static ReturnData SetNewPassWordForMail(string NewPassWord, string UserName, string Mail, string Code)
        {
            ReturnData ReData = new ReturnData();
            try
            {
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string Result;
                // NewPassWord is encoded as passed, without the user-name MD5 step that
                // EditPassWord applies.
                string PostData = "time=" + Time + "&username=" + EncryptData.En(UserName, Time) + "&Mail=" + EncryptData.En(Mail, Time) + "&NewPassWord=" + EncryptData.En(NewPassWord, Time) + "&code=" + EncryptData.En(Code, Time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.SetNewPassWordForMail, AppConfig.SetNewPassWordForMail, "", "", false, false, new CookieContainer(), PostData, true, out Result, 30000);

                Dictionary<string, object> Dic = new JsonToDictionary().ToDictionary(Result);
                ReData.Code = int.Parse(Dic["Code"].ToString());
                ReData.Msg = Dic["Msg"].ToString();
            }
            catch (Exception ex)
            {
                ReData.Code = -1;
                ReData.Msg = ex.Message.ToString();
            }
            return ReData;
        }

        /// <summary>
        /// 密码重置申请
        /// </summary>
        /// <param name="NewPassWord">新密码</param>
        /// <param name="UserName">用户名</param>
        /// <param name="Tel">电话号码</param>
        /// <param name="Code">验证码</param>
        /// <returns>返回信息</returns>
        public static ReturnData SetNewPassWordForTel(string NewPassWord, string UserName, string Tel, string Code)
        {
            ReturnData ReData = new ReturnData();
            try
            {
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string Result;
                // This builds the same body as the mail reset, with Tel in place of Mail, and
                // NewPassWord again goes unhashed here.
                string PostData = "time=" + Time + "&username=" + EncryptData.En(UserName, Time) + "&Tel=" + EncryptData.En(Tel, Time) + "&NewPassWord=" + EncryptData.En(NewPassWord, Time) + "&code=" + EncryptData.En(Code, Time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.SetNewPassWordForTel, AppConfig.SetNewPassWordForTel, "", "", false, false, new CookieContainer(), PostData, true, out Result, 30000);

                Dictionary<string, object> Dic = new JsonToDictionary().ToDictionary(Result);
                ReData.Code = int.Parse(Dic["Code"].ToString());
                ReData.Msg = Dic["Msg"].ToString();
            }
            catch (Exception ex)
            {
                ReData.Code = -1;
                ReData.Msg = ex.Message.ToString();
            }
            return ReData;
        }

        /// <summary>
        /// 修改个人资料
        /// </summary>
        /// <param name="QQ">QQ</param>
        /// <param name="Mail">邮箱</param>
        /// <param name="Tel">电话</param>
        /// <param name="Alipay">阿里帐号</param>
        /// <param name="AlipayStatus">阿里状态</param>
        /// <returns>返回信息</returns>
        public static ReturnData EditInfo(string QQ, string Mail, string Tel, string Alipay, int AlipayStatus)
        {
            ReturnData ReData = new ReturnData();
            try
            {
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string Result;
                // This body names the token field Token with a capital T, where the other calls
                // send token; AlipayStatus is sent as its int text.
                string PostData = "time=" + Time + "&Token=" + EncryptData.En(AppConfig.Token, Time) + "&QQ=" + EncryptData.En(QQ, Time) + "&Mail=" + EncryptData.En(Mail, Time) + "&Tel=" + EncryptData.En(Tel, Time) + "&Alipay=" + EncryptData.En(Alipay, Time) + "&AlipayStatus=" + EncryptData.En(AlipayStatus.ToString(), Time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.UserEditInfo, AppConfig.UserEditInfo, "", "", false, false, new CookieContainer(), PostData, true, out Result, 30000);

                Dictionary<string, object> Dic = new JsonToDictionary().ToDictionary(Result);
                ReData.Code = int.Parse(Dic["Code"].ToString());
                ReData.Msg = Dic["Msg"].ToString();
            }
            catch (Exception ex)
            {
                ReData.Code = -1;
                ReData.Msg = ex.Message.ToString();
            }
            return ReData;
        }

        /// <summary>
        /// Posts the URL without a token and returns the raw reply text in Msg, unparsed. On
        /// success Code keeps the value a new ReturnData has, and only an exception sets it to -1,
        /// so callers tell the two apart by Code -1.
        /// </summary>
        public static ReturnData GetUserNameForUrl(string Url)
        {
            ReturnData ReData = new ReturnData();
            try
            {
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string Result;
                string PostData = "time=" + Time + "&url=" + EncryptData.En(Url, Time);
                NewC.POST_SITE_DATA_Cookie(AppConfig.BuyUrl_GetUserNameForUrl, AppConfig.BuyUrl_GetUserNameForUrl, "", "", false, false, new CookieContainer(), PostData, true, out Result, 30000);

                // The reply is stored as is, with no JSON parsing or HTML decoding.
                ReData.Msg = Result;
            }
            catch (Exception ex)
            {
                ReData.Code = -1;
                ReData.Msg = ex.Message.ToString();
            }
            return ReData;
        }
    }
}
