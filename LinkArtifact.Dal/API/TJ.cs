/*
 * Reads referral commission data and the referred-user lists, files a withdrawal and lists past
 * withdrawals. GetTJInfo and AddWithdrawal wrap everything in try; on failure GetTJInfo returns a
 * partly filled object and AddWithdrawal Code -1 with the error text. The two user lists and the
 * withdrawal history post and parse outside
 * their try, so network and JSON errors reach the caller, while field errors only cut the list
 * short. GetTJList and GetTJTopList return null, not an empty list, when the reply's Code is below
 * 1, so callers must check for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinkArtifact.Model;
using LinkArtifact.Common;
using System.Net;
using System.Windows.Forms;

namespace LinkArtifact.Dal.API
{
    /// <summary>
    /// 提成
    /// </summary>
    public static class TJ
    {
        /// <summary>
        /// 获取提成信息
        /// </summary>
        /// <returns></returns>
        public static TJInfo GetTJInfo()
        {
            // Fields are filled one at a time, so a missing or non-integer key stops the run
            // there. For example, if HasPrice is missing, AllPoint, AllPrice and FreezePrice are
            // set, and Number through CanPrice keep the values a new TJInfo holds.
            TJInfo ti = new TJInfo();
            try
            {
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string PostData = "time=" + Time + "&token=" + EncryptData.En(AppConfig.Token, Time);

                string Result;
                NewC.POST_SITE_DATA_Cookie(AppConfig.TJ_GetTJInfo, AppConfig.TJ_GetTJInfo, "", "", false, false, new CookieContainer(), PostData, true, out Result, 30000);
                Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(Result);
                // Every amount goes through int.Parse, so a decimal value such as 12.5 throws and
                // ends the parse at that field.
                ti.AllPoint = int.Parse(dic["AllPoint"].ToString());
                ti.AllPrice = int.Parse(dic["AllPrice"].ToString());
                ti.FreezePrice = int.Parse(dic["FreezePrice"].ToString());
                ti.HasPrice = int.Parse(dic["HasPrice"].ToString());
                ti.Number = int.Parse(dic["Number"].ToString());
                ti.OkNumber = int.Parse(dic["OkNumber"].ToString());
                ti.Price = int.Parse(dic["Price"].ToString());
                ti.Point = int.Parse(dic["Point"].ToString());
                ti.CanPrice = int.Parse(dic["CanPrice"].ToString());

            }
            catch
            {

            }
            return ti;
        }

        /// <summary>
        /// 获取推广用户列表
        /// </summary>
        /// <param name="Page">当前页</param>
        /// <param name="PageList">分页控件</param>
        /// <returns></returns>
        public static List<UserInfo> GetTJList(int Page, out List<Control> PageList)
        {
            List<UserInfo> ur = new List<UserInfo>();
            PageList = null;
            int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string PostData = "time=" + Time + "&page=" + EncryptData.En(Page.ToString(), Time) + "&token=" + EncryptData.En(AppConfig.Token, Time);
            string Result;
            // The request and the JSON parse sit outside the try, so a network or parse failure
            // throws to the caller.
            NewC.POST_SITE_DATA_Cookie(AppConfig.TJ_GetTJList, AppConfig.TJ_GetTJList, "", "", false, false, new CookieContainer(), PostData, true, out Result, 30000);
            Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(Result);
            try
            {
                // Code below 1 returns null rather than an empty list, with PageList also null.
                if (int.Parse(dic["Code"].ToString()) < 1)
                {
                    ur = null;
                    PageList = null;
                    return ur;
                }
                //获取分页
                PageList = new ShowPage().Show(Page, int.Parse(dic["Count"].ToString()), 12);
                // Paging reads the capitalized Count key and passes 12 as Show's third argument,
                // where Post.GetList reads the lowercase count and passes 0.
                List<Dictionary<string, object>> list = (List<Dictionary<string, object>>)dic["List"];
                // Rows have no try of their own: the first bad row ends the loop, and the method
                // returns the users parsed so far, with PageList already set.
                foreach (Dictionary<string, object> Map in list)
                {
                    UserInfo user = new UserInfo();
                    user.ID = int.Parse(Map["ID"].ToString());
                    user.UserName = Map["UserName"].ToString();
                    user.LastLoginTime = int.Parse(Map["LastLoginTime"].ToString());
                    user.RegIP = Map["RegIP"].ToString();
                    user.Status = int.Parse(Map["Status"].ToString());
                    user.RegTime = int.Parse(Map["RegTime"].ToString());
                    ur.Add(user);
                }
            }
            catch
            {
            }
            return ur;
        }

        /// <summary>
        /// 获取推广排行
        /// </summary>
        /// <returns></returns>
        public static List<UserInfo> GetTJTopList()
        {
            List<UserInfo> ur = new List<UserInfo>();
            int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // The body is empty, so this request sends neither time nor token.
            string PostData = "";
            string Result;
            NewC.POST_SITE_DATA_Cookie(AppConfig.TJ_GetTJTopList, AppConfig.TJ_GetTJTopList, "", "", false, false, new CookieContainer(), PostData, true, out Result, 30000);
            Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(Result);
            try
            {
                // As in GetTJList, Code below 1 returns null.
                if (int.Parse(dic["Code"].ToString()) < 1)
                {
                    ur = null;
                    return ur;
                }
                List<Dictionary<string, object>> list = (List<Dictionary<string, object>>)dic["List"];
                foreach (Dictionary<string, object> Map in list)
                {
                    // Only UserName and Status are filled; every other UserInfo member keeps its
                    // initial value.
                    UserInfo user = new UserInfo();
                    user.UserName = Map["UserName"].ToString();
                    user.Status = int.Parse(Map["Status"].ToString());
                    ur.Add(user);
                }
            }
            catch
            {
            }
            return ur;
        }

        /// <summary>
        /// 申请提现
        /// </summary>
        /// <returns></returns>
        public static ReturnData AddWithdrawal()
        {
            // On any failure rd carries Code -1 and the error text as Msg.
            ReturnData rd = new ReturnData();
            try
            {
                int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string PostData = "time=" + Time + "&token=" + EncryptData.En(AppConfig.Token, Time);
                string Result;
                NewC.POST_SITE_DATA_Cookie(AppConfig.AddWithdrawal, AppConfig.AddWithdrawal, "", "", false, false, new CookieContainer(), PostData, true, out Result, 30000);

                Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(Result);
                // Convert.ToInt32 takes the boxed value directly and turns a null Code into 0.
                rd.Code = Convert.ToInt32(dic["Code"]);
                rd.Msg = dic["Msg"].ToString();
            }
            catch (Exception ex)
            {
                rd.Code = -1;
                rd.Msg = ex.Message.ToString();
            }
            return rd;
        }
        /// <summary>
        /// 获取提现记录
        /// </summary>
        /// <param name="StartTime">开始时间</param>
        /// <param name="EndTime">结束时间</param>
        /// <returns></returns>
        public static List<WithdrawalInfo> GetWithdrawalList(int StartTime,int EndTime)
        {
            List<WithdrawalInfo> ur = new List<WithdrawalInfo>();
            int Time = NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // StartTime and EndTime are ints encoded like the other fields; no check that
            // StartTime precedes EndTime is made here.
            string PostData = "time=" + Time + "&token=" + EncryptData.En(AppConfig.Token, Time) + "&StartTime=" + EncryptData.En(StartTime.ToString(), Time) + "&EndTime=" + EncryptData.En(EndTime.ToString(), Time);
            string Result;
            // The request and parse sit outside the try, so those failures reach the caller.
            NewC.POST_SITE_DATA_Cookie(AppConfig.GetWithdrawalList, AppConfig.GetWithdrawalList, "", "", false, false, new CookieContainer(), PostData, true, out Result, 30000);
            Dictionary<string, object> dic = new JsonToDictionary().ToDictionary(Result);
            try
            {
                List<Dictionary<string, object>> list = (List<Dictionary<string, object>>)dic["List"];
                foreach (Dictionary<string, object> Map in list)
                {
                    WithdrawalInfo wi = new WithdrawalInfo();
                    // A null Alipay becomes an empty string, but a missing Alipay key throws and
                    // ends the loop like any other bad field.
                    wi.Alipay = Map["Alipay"] == null ? "" : Map["Alipay"].ToString();
                    wi.Price = int.Parse(Map["Price"].ToString());
                    wi.Status = int.Parse(Map["Status"].ToString());
                    wi.Time = int.Parse(Map["Time"].ToString());
                    ur.Add(wi);
                }
            }
            catch
            {
            }
            // Rows parsed before a failure are returned, and later rows are lost.
            return ur;
        }
    }
}
