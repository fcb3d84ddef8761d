/*
 * Wraps each marketplace task operation in one static method that builds a form body, posts it and
 * turns the reply into a result. Every call takes an integer time from NewC.ConvertDateTimeInt for
 * five minutes past the local clock. That value is sent unencrypted as the time field and is also
 * passed to EncryptData.En for the AppConfig token and for each argument. The body goes through
 * NewC.POST_SITE_DATA_Cookie to an address read from AppConfig, with a fresh CookieContainer each
 * time, so no cookie state links one call to the next. Most methods read Code and Msg from a JSON
 * reply into a ReturnData; GetOkApplyList parses a bracketed id list, GetWebUrlAndKey builds
 * WebInfo objects, and GetLinkList replaces the shared AppConfig.UrlBuyTaskWebList table. The
 * class keeps no state of its own; the only shared values are AppConfig's token, addresses and
 * that table.
 */
using LinkArtifact.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;

namespace LinkArtifact.Dal.API.UrlBuy
{
    /// <summary>
    /// 任务相关的接口
    /// </summary>
    public static class Task
    {
        /// <summary>
        /// 添加任务
        /// </summary>
        /// <param name="Info">信息数据</param>
        /// <param name="Url">网站</param>
        /// <param name="KeyList">关键词</param>
        /// <param name="SortList">分类</param>
        /// <returns>处理结果</returns>
        public static ReturnData Add(LinkArtifact.Model.UrlBuy.Buy.ManageInfo Info, string Url, string KeyList, string SortList)
        {
            // Starts from a new ReturnData; both the try and the catch below fill Code and Msg
            // before it is returned.
            ReturnData retu = new ReturnData();
            // Computed once, so the plain time field and all fourteen encrypted fields are built
            // from one value rather than from clock readings that could differ.
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // Placeholders map by position: {0} is the plain time and {1} to {14} are the
            // encrypted values in the order listed, so a new field needs a placeholder and an
            // argument in matching slots. Numeric members of Info go through ToString, while
            // Title, Desc, Url, KeyList and SortList are handed to En as given.
            string Postdata = string.Format("time={0}&" +
                "Title={1}&" +
                "BaiDuRecord={2}&" +
                "Token={3}&" +
                "BR={4}&" +
                "BRStatus={5}&" +
                "Desc={6}&" +
                "Url={7}&" +
                "KeyList={8}&" +
                "Price={9}&" +
                "OutLink={10}&" +
                "Number={11}&" +
                "Month={12}&" +
                "SortList={13}&" +
                "GrayKey={14}", _time,
                                Common.EncryptData.En(Info.Title, _time),
                                Common.EncryptData.En(Info.BaiDuRecord.ToString(), _time),
                                Common.EncryptData.En(Common.AppConfig.Token, _time),
                                Common.EncryptData.En(Info.BR.ToString(), _time),
                                Common.EncryptData.En(Info.BRStatus.ToString(), _time),
                                Common.EncryptData.En(Info.Desc, _time),
                                Common.EncryptData.En(Url, _time),
                                Common.EncryptData.En(KeyList, _time),
                                Common.EncryptData.En(Info.Price.ToString(), _time),
                                Common.EncryptData.En(Info.OutLink.ToString(), _time),
                                Common.EncryptData.En(Info.Number.ToString(), _time),
                                Common.EncryptData.En(Info.Month.ToString(), _time),
                                Common.EncryptData.En(SortList, _time),
                                Common.EncryptData.En(Info.GrayKey.ToString(), _time));
            
            string returnstring = "";
            // The address is passed as both the first and second argument, and the reply text
            // comes back through returnstring.
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_Task_Add, Common.AppConfig.UrlBuy_Task_Add, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            // Parsing sits outside the try, so any exception thrown here leaves the method instead
            // of becoming Code -1.
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                // Convert.ToInt32 accepts a JSON number or numeric text. A missing Code key throws
                // KeyNotFoundException and non-numeric text throws FormatException, both caught
                // below. A null Code value gives 0 rather than an error.
                retu.Code = Convert.ToInt32(result["Code"]);
                // A missing Msg key, or a null Msg value whose ToString throws, also ends in the
                // catch.
                retu.Msg = result["Msg"].ToString();
            }
            catch(Exception er)
            {
                // Any failure to read Code or Msg reaches the caller as Code -1 with the
                // exception's own text in Msg, so the result always has the same shape.
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }
        /// <summary>
        /// 获取可接的任务列表ID
        /// </summary>
        /// <param name="ListID">指定任务</param>
        /// <returns>任务ID 数组</returns>
        public static int[] GetOkApplyList(int ListID)
        {

            // Everything, including the post, is inside this try. The empty catch sends any
            // failure to the empty array at the end, so callers cannot tell a failed call from a
            // list with no entries.
            try
            {
                int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                // Only the token and ListID are encrypted; the time goes out as plain digits as in
                // every other call.
                string Postdata = string.Format("time={0}&token={1}&listid={2}",
                                _time,
                                Common.EncryptData.En(Common.AppConfig.Token, _time),
                                Common.EncryptData.En(ListID.ToString(),_time)
                                );
                
                string returndata = "";
                Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_Task_GetOkApplyList, Common.AppConfig.UrlBuy_Task_GetOkApplyList, "", "", false, false, new CookieContainer(), Postdata, true, out returndata, 30000);
                // Only an exact "[]" reply takes this branch; a reply with spaces or other text
                // around it goes to the parsing branch.
                if (returndata == "[]")
                {
                    return new int[0];
                }
                else
                {
                    // The reply is read as a bracketed, comma-separated list of integers. For
                    // "[3,17,42]", removing both brackets leaves "3,17,42", which splits into
                    // three parts, so the array gets length 3.
                    int[] arryint = new int[returndata.Replace("[", "").Replace("]", "").Split(',').Length];
                    // The strip and split are repeated on every pass, but they yield the same
                    // parts each time, so index i always matches the same array slot.
                    for (int i = 0; i < returndata.Replace("[", "").Replace("]", "").Split(',').Length; i++)
                    {
                        // Convert.ToInt32 allows spaces around a number, so "[3, 17]" gives 3 and
                        // 17. A quoted item, or the single empty part left by an empty reply,
                        // throws FormatException and the whole result becomes the empty array.
                        arryint[i] = Convert.ToInt32(returndata.Replace("[", "").Replace("]", "").Split(',')[i]);
                    }
                    return arryint;
                }
                
            }
            catch
            {
            }
            // Reached only after an exception, because both branches inside the try return.
            return new int[0];
        }
        /// <summary>
        /// 接任务
        /// </summary>
        /// <param name="ListID">任务ID</param>
        /// <param name="WebID">网站ID</param>
        /// <returns>处理结果</returns>
        public static ReturnData ApplyTask(int ListID, string WebID)
        {
            // Accepts a task by pairing the list entry ListID with the site WebID in one post; the
            // reply is read the same way as in Add.
            ReturnData retu = new ReturnData();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // WebID is already a string, so its ToString returns the same text. A null WebID
            // throws NullReferenceException here, before anything is sent, and no catch covers it.
            string Postdata = string.Format("time={0}&token={1}&listid={2}&webid={3}",
                            _time,
                            Common.EncryptData.En(Common.AppConfig.Token, _time),
                            Common.EncryptData.En(ListID.ToString(),_time),
                            Common.EncryptData.En(WebID.ToString(),_time)
                            );
            
            string returnstring = "";
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_Task_ApplyTask, Common.AppConfig.UrlBuy_Task_ApplyTask, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            // As in Add, a parse failure here is not caught and propagates out of the method.
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                retu.Code = Convert.ToInt32(result["Code"]);
                retu.Msg = result["Msg"].ToString();
            }
            catch (Exception er)
            {
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }        
        /// <summary>
        /// 提交是否包含关键词
        /// </summary>
        /// <param name="ListID">任务ID</param>
        /// <param name="Type">提交类型[0.不含关键词][1.含关键词] [2.弃接]</param>
        /// <param name="Key">关键词</param>
        /// <returns>处理结果</returns>
        public static ReturnData OkOrNo(int ListID, int Type, string Key)
        {
            // Reports the result of a keyword check for one task. Type goes out as its decimal
            // text, so 1 is encrypted as "1".
            ReturnData retu = new ReturnData();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // Key is handed to En as given with no ToString, unlike WebID in ApplyTask, so no
            // NullReferenceException arises here for a null key.
            string Postdata = string.Format("time={0}&token={1}&listid={2}&type={3}&key={4}",
                            _time,
                            Common.EncryptData.En(Common.AppConfig.Token, _time),
                            Common.EncryptData.En(ListID.ToString(), _time),
                            Common.EncryptData.En(Type.ToString(), _time),
                            Common.EncryptData.En(Key, _time)
                            );
            
            string returnstring = "";
            // Sent to the UrlBuy_Task_OkOrNo address; the reply handling below is the same as in
            // the other ReturnData methods.
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_Task_OkOrNo, Common.AppConfig.UrlBuy_Task_OkOrNo, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                retu.Code = Convert.ToInt32(result["Code"]);
                retu.Msg = result["Msg"].ToString();
            }
            catch (Exception er)
            {
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }
        /// <summary>
        /// 获取所投放的网站和关键词
        /// </summary>
        /// <returns>网站列表</returns>
        public static List<LinkArtifact.Model.WebInfo> GetWebUrlAndKey()
        {
            // The list starts empty and gains one WebInfo per entry in the reply's List array, in
            // reply order.
            List<LinkArtifact.Model.WebInfo> list = new List<LinkArtifact.Model.WebInfo>();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // Only the time and the encrypted token are sent, so the reply alone decides which
            // sites and keywords come back.
            string Postdata = string.Format("time={0}&token={1}",
                            _time,
                            Common.EncryptData.En(Common.AppConfig.Token, _time));
            
            string returnstring = "";
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_Task_GetWebUrlAndKey, Common.AppConfig.UrlBuy_Task_GetWebUrlAndKey, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            // This method has no try, so a parse error or a missing List key throws to the caller
            // instead of returning an empty list.
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            // The cast needs the parser to give a List<Dictionary<string, object>> for the JSON
            // array. Any other collection type fails with InvalidCastException.
            foreach (Dictionary<string, object> dic in (List<Dictionary<string, object>>)result["List"])
            {
                LinkArtifact.Model.WebInfo info = new LinkArtifact.Model.WebInfo();
                // Url must be present and non-null. A missing key or a null value throws, and the
                // sites built so far are discarded with the exception.
                info.Url = dic["Url"].ToString();
                // A null Key becomes an empty string, so KeyList is never null for a site without
                // keywords. A missing Key entry still throws KeyNotFoundException.
                info.KeyList = dic["Key"] == null ? "" : dic["Key"].ToString();
                list.Add(info);
            }
            return list;
        }
        /// <summary>
        /// 弃接,会连任务投放数一起删除
        /// </summary>
        /// <param name="ID">任务ID,不是投放ID,不是任务列表ID</param>
        /// <returns>处理结果</returns>
        public static ReturnData RefuseTask(int ID)
        {
            // Unlike ApplyTask, which names a list entry and a site, this call identifies the work
            // by its task ID alone.
            ReturnData retu = new ReturnData();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // The id field carries a task ID here. ResetDetect, SetUrge, EndTask and F5 send the
            // same field name with a placement ID, so the value passed must match each method's
            // own parameter.
            string Postdata = string.Format("time={0}&token={1}&id={2}",
                            _time,
                            Common.EncryptData.En(Common.AppConfig.Token, _time),
                            Common.EncryptData.En(ID.ToString(),_time));
           
            string returnstring = "";
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_Task_RefuseTask, Common.AppConfig.UrlBuy_Task_RefuseTask, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            // A well-formed reply lacking Code or Msg still returns, with Code -1 and the
            // exception text.
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                retu.Code = Convert.ToInt32(result["Code"]);
                retu.Msg = result["Msg"].ToString();
            }
            catch (Exception er)
            {
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }
        /// <summary>
        /// 撤回,会删除一个投放数状态为4的数据
        /// </summary>
        /// <param name="ID">任务ID,不是投放ID,不是任务列表ID</param>
        /// <returns>处理结果</returns>
        public static ReturnData RevocationApply(int ID)
        {
            // Sends exactly the same fields as RefuseTask and Pass. Only the AppConfig address
            // differs, so that address alone decides which action the server takes.
            ReturnData retu = new ReturnData();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string Postdata = string.Format("time={0}&token={1}&id={2}",
                            _time,
                            Common.EncryptData.En(Common.AppConfig.Token, _time),
                            Common.EncryptData.En(ID.ToString(), _time));
            
            string returnstring = "";
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_Task_RevocationApply, Common.AppConfig.UrlBuy_Task_RevocationApply, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            // Same reply handling as RefuseTask; a ReturnData comes back unless parsing itself
            // throws.
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                retu.Code = Convert.ToInt32(result["Code"]);
                retu.Msg = result["Msg"].ToString();
            }
            catch (Exception er)
            {
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }
        /// <summary>
        /// 通过任务
        /// </summary>
        /// <param name="ID">任务ID,不是投放ID,不是任务列表ID</param>
        /// <returns>处理结果</returns>
        public static ReturnData Pass(int ID)
        {
            // Posts the task ID to the UrlBuy_Task_TaskPassLink address; the body matches
            // RefuseTask and RevocationApply.
            ReturnData retu = new ReturnData();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string Postdata = string.Format("time={0}&token={1}&id={2}", 
                            _time,
                            Common.EncryptData.En(Common.AppConfig.Token, _time),
                            Common.EncryptData.En(ID.ToString(), _time));
            
            string returnstring = "";
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_Task_TaskPassLink, Common.AppConfig.UrlBuy_Task_TaskPassLink, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            // The caller learns whether approval succeeded only from Code and Msg; nothing else is
            // read from the reply.
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                retu.Code = Convert.ToInt32(result["Code"]);
                retu.Msg = result["Msg"].ToString();
            }
            catch (Exception er)
            {
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }
        /// <summary>
        /// 重新检测
        /// </summary>
        /// <param name="ID">任务投放ID</param>
        /// <returns>处理结果</returns>
        public static ReturnData ResetDetect(int ID)
        {
            // One of the calls that take a placement ID rather than a task ID, although the field
            // is still named id.
            ReturnData retu = new ReturnData();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string Postdata = string.Format("time={0}&token={1}&id={2}",
                            _time,
                            Common.EncryptData.En(Common.AppConfig.Token, _time),
                            Common.EncryptData.En(ID.ToString(),_time));
            
            string returnstring = "";
            // Sent to UrlBuy_ResetDetect, and the reply is read into Code and Msg as in the other
            // calls.
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_ResetDetect, Common.AppConfig.UrlBuy_ResetDetect, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                retu.Code = Convert.ToInt32(result["Code"]);
                retu.Msg = result["Msg"].ToString();
            }
            catch (Exception er)
            {
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }
        /// <summary>
        /// 续费
        /// </summary>
        /// <param name="ID">任务ID,不是投放ID,不是任务列表ID</param>
        /// <param name="Time">续费时间</param>
        /// <returns>处理结果</returns>
        public static ReturnData Renewals(int ID, int Time)
        {
            // Renews a task for the period given by Time; the reply is read as in the other
            // ReturnData methods.
            ReturnData retu = new ReturnData();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // Time goes out under the field name Month, placed before id. Renewals(12, 3) sends
            // Month as the encrypted "3" and id as the encrypted "12".
            string Postdata = string.Format("time={0}&token={1}&Month={2}&id={3}",
                            _time,
                            Common.EncryptData.En(Common.AppConfig.Token, _time),
                            Common.EncryptData.En(Time.ToString(),_time),
                            Common.EncryptData.En(ID.ToString(),_time)
                            );
            
            string returnstring = "";
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_Task_Renewals, Common.AppConfig.UrlBuy_Task_Renewals, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            // A reply that fails to parse propagates as an exception; a parsed reply without Code
            // or Msg gives Code -1.
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                retu.Code = Convert.ToInt32(result["Code"]);
                retu.Msg = result["Msg"].ToString();
            }
            catch (Exception er)
            {
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }
        /// <summary>
        /// 假删除
        /// </summary>
        /// <param name="ID">任务ID,不是任务列表ID</param>
        /// <returns>处理结果</returns>
        public static ReturnData DelInfo(int ID)
        {
            // Sends the same three fields as StopTask and Pay, so the UrlBuy_DelInfo address alone
            // decides that this request deletes.
            ReturnData retu = new ReturnData();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string Postdata = string.Format("time={0}&token={1}&id={2}",
                                           _time,
                                        Common.EncryptData.En(Common.AppConfig.Token, _time),
                                        Common.EncryptData.En(ID.ToString(), _time));
            
            string returnstring = "";
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_DelInfo, Common.AppConfig.UrlBuy_DelInfo, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            // The method keeps no local record of the deletion; callers must rely on Code and Msg.
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                retu.Code = Convert.ToInt32(result["Code"]);
                retu.Msg = result["Msg"].ToString();
            }
            catch (Exception er)
            {
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }
        /// <summary>
        /// 暂停任务
        /// </summary>
        /// <param name="ID">任务ID,不是任务列表ID</param>
        /// <returns>处理结果</returns>
        public static ReturnData StopTask(int ID)
        {
            // StopTaskAsString posts an identical body and differs only in its address,
            // UrlBuy_StopTaskAsString.
            ReturnData retu = new ReturnData();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string Postdata = string.Format("time={0}&token={1}&id={2}",
                                                _time,
                                Common.EncryptData.En(Common.AppConfig.Token, _time),
                                Common.EncryptData.En(ID.ToString(), _time));
            
            string returnstring = "";
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_StopTask, Common.AppConfig.UrlBuy_StopTask, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            // Reply handling matches the other calls: Code and Msg, or Code -1 with the exception
            // text.
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                retu.Code = Convert.ToInt32(result["Code"]);
                retu.Msg = result["Msg"].ToString();
            }
            catch (Exception er)
            {
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }
        /// <summary>
        /// 完全暂停
        /// </summary>
        /// <param name="ID">任务ID,不是任务列表ID</param>
        /// <returns>处理结果</returns>
        public static ReturnData StopTaskAsString(int ID)
        {
            // Despite its name it returns a ReturnData like the other calls, not a string.
            ReturnData retu = new ReturnData();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string Postdata = string.Format("time={0}&token={1}&id={2}",
                                                _time,
                            Common.EncryptData.En(Common.AppConfig.Token, _time),
                            Common.EncryptData.En(ID.ToString(),_time));
            
            string returnstring = "";
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_StopTaskAsString, Common.AppConfig.UrlBuy_StopTaskAsString, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            // Sent to UrlBuy_StopTaskAsString; parse failures propagate, key or value failures
            // give Code -1.
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                retu.Code = Convert.ToInt32(result["Code"]);
                retu.Msg = result["Msg"].ToString();
            }
            catch (Exception er)
            {
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }
        /// <summary>
        /// 支付
        /// </summary>
        /// <param name="ID">任务ID,不是任务列表ID</param>
        /// <returns>处理结果</returns>
        public static ReturnData Pay(int ID)
        {
            // No amount or price appears in the body; only the token and the task ID are sent.
            ReturnData retu = new ReturnData();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string Postdata = string.Format("time={0}&token={1}&id={2}",
                                                _time,
                                Common.EncryptData.En(Common.AppConfig.Token, _time),
                                Common.EncryptData.En(ID.ToString(),_time));
            
            string returnstring = "";
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_Task_Pay, Common.AppConfig.UrlBuy_Task_Pay, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            // The payment outcome reaches the caller only through Code and Msg.
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                retu.Code = Convert.ToInt32(result["Code"]);
                retu.Msg = result["Msg"].ToString();
            }
            catch (Exception er)
            {
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }
        /// <summary>
        /// 编辑任务
        /// </summary>
        /// <param name="ID">任务ID,不是任务列表ID</param>
        /// <param name="BaiduRecord">百度收录</param>
        /// <param name="BR">百度权重</param>
        /// <param name="BRStatus">百权状态</param>
        /// <param name="OutLink">外链数</param>
        /// <param name="SortList">分类(多个通过,号分隔)</param>
        /// <param name="KeyList">关键词(多个通过,号分隔)</param>
        /// <param name="Title">标题</param>
        /// <param name="Desc">描述</param>
        /// <returns>处理结果</returns>
        public static ReturnData Edit(int ID, int BaiduRecord,int BR,int BRStatus,int OutLink,string SortList,string KeyList,string Title,string Desc)
        {
            // Updates a task's details in one post. Unlike Add, it sends no price, count, month or
            // URL.
            ReturnData retu = new ReturnData();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            // {0} is the plain time and {1} to {10} are encrypted. For Edit(7, 100, 2, 1, 50,
            // "a,b", "k1,k2", "t", "d"), id carries the encrypted "7" and SortList the encrypted
            // "a,b". The comma-joined lists are encrypted whole, not item by item.
            string Postdata = string.Format("time={0}&token={1}&id={2}&BaiduRecord={3}&BR={4}&BRStatus={5}&OutLink={6}&SortList={7}&KeyList={8}&Title={9}&Desc={10}",
                                            _time,
                            Common.EncryptData.En(Common.AppConfig.Token, _time),
                            Common.EncryptData.En(ID.ToString(), _time),
                            Common.EncryptData.En(BaiduRecord.ToString(), _time),
                            Common.EncryptData.En(BR.ToString(), _time),
                            Common.EncryptData.En(BRStatus.ToString(), _time),
                            Common.EncryptData.En(OutLink.ToString(), _time),
                            Common.EncryptData.En(SortList.ToString(), _time),
                            Common.EncryptData.En(KeyList.ToString(), _time),
                            Common.EncryptData.En(Title.ToString(), _time),
                            Common.EncryptData.En(Desc.ToString(), _time));
            
            string returnstring = "";
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_Task_Edit, Common.AppConfig.UrlBuy_Task_Edit, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            // From here on the handling matches Add: parse outside the try, read Code and Msg
            // inside it.
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                retu.Code = Convert.ToInt32(result["Code"]);
                retu.Msg = result["Msg"].ToString();
            }
            catch (Exception er)
            {
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }
        /// <summary>
        /// 催促任务
        /// </summary>
        /// <param name="ID">投放ID,不是任务ID,不是任务列表ID</param>
        /// <returns>处理结果</returns>
        public static ReturnData SetUrge(int ID)
        {
            // Takes a placement ID, so it addresses a single placement rather than the whole task.
            ReturnData retu = new ReturnData();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string Postdata = string.Format("time={0}&token={1}&id={2}",
                                _time,
                            Common.EncryptData.En(Common.AppConfig.Token, _time),
                            Common.EncryptData.En(ID.ToString(), _time));
            
            string returnstring = "";
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_SetUrge, Common.AppConfig.UrlBuy_SetUrge, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            // The reply is read into Code and Msg as elsewhere; nothing else is returned.
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                retu.Code = Convert.ToInt32(result["Code"]);
                retu.Msg = result["Msg"].ToString();
            }
            catch (Exception er)
            {
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }
        /// <summary>
        /// 提前终止任务
        /// </summary>
        /// <param name="ID">投放ID,不是任务ID,不是任务列表ID</param>
        /// <returns>处理结果</returns>
        public static ReturnData EndTask(int ID)
        {
            // Ends a placement early by placement ID. The method makes no local check of the
            // placement's state and leaves every rule to the server's reply.
            ReturnData retu = new ReturnData();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string Postdata = string.Format("time={0}&token={1}&id={2}",
                                _time,
                                Common.EncryptData.En(Common.AppConfig.Token, _time),
                                Common.EncryptData.En(ID.ToString(), _time));
            
            string returnstring = "";
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_EndTask, Common.AppConfig.UrlBuy_EndTask, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            // A parsed reply lacking Code or Msg comes back as Code -1 with the exception text.
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                retu.Code = Convert.ToInt32(result["Code"]);
                retu.Msg = result["Msg"].ToString();
            }
            catch (Exception er)
            {
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }
        /// <summary>
        /// 投放端强制刷新
        /// </summary>
        /// <param name="ID">投放ID,不是任务ID,不是任务列表ID</param>
        /// <returns>处理结果</returns>
        public static ReturnData F5(int ID)
        {
            // Requests a forced refresh of one placement through the UrlBuy_UrlBuy_F5 address in
            // AppConfig.
            ReturnData retu = new ReturnData();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string Postdata = string.Format("time={0}&token={1}&id={2}",
                    _time,
                    Common.EncryptData.En(Common.AppConfig.Token, _time),
                    Common.EncryptData.En(ID.ToString(), _time));
            
            string returnstring = "";
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_UrlBuy_F5, Common.AppConfig.UrlBuy_UrlBuy_F5, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            // A failed refresh is reported only through Code and Msg, or through an exception if
            // parsing fails.
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                retu.Code = Convert.ToInt32(result["Code"]);
                retu.Msg = result["Msg"].ToString();
            }
            catch (Exception er)
            {
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }
        /// <summary>
        /// 获取任务网站列表,存入全局配置
        /// </summary>
        public static void GetLinkList()
        {
            // Returns nothing. On success it replaces AppConfig.UrlBuyTaskWebList; on any
            // exception the empty catch leaves the previous table in place.
            try
            {
                int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
                string Postdata = string.Format("time={0}&token={1}", 
                                                    _time,
                            Common.EncryptData.En(Common.AppConfig.Token, _time));
                
                string returnstring = "";
                // This reply is read as plain text, not JSON: site entries separated by '|'.
                Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.UrlBuy_Task_GetLinkList, Common.AppConfig.UrlBuy_Task_GetLinkList, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);

                // The table is filled completely before it is assigned, so the shared setting only
                // ever receives a finished table from this method.
                DataTable backDT = new DataTable();
                backDT.Columns.Add("Url");
                // The fixed row 所有数据 always sits at index 0, so the server's entries start at row
                // 1.
                backDT.Rows.Add("所有数据");
                // For "a.com|b.com" the table ends with three rows: 所有数据, a.com and b.com. An
                // empty reply still adds one empty row after the fixed one, and a trailing '|'
                // adds another empty row.
                foreach(string url in returnstring.Split('|'))
                {
                    backDT.Rows.Add(url);
                }
                Common.AppConfig.UrlBuyTaskWebList = backDT;
            }
            catch
            {
            }
        }
        /// <summary>
        /// 设置自动续费状态
        /// </summary>
        /// <param name="ID">任务ID</param>
        /// <param name="Status">0.取消自动续费,1.开启自动续费</param>
        public static ReturnData SetAutoRenewalsStatus(int ID, int Status)
        {
            // Status is sent as decimal text alongside the task ID. It is not checked here, so a
            // value other than 0 or 1 reaches the server unchanged.
            ReturnData retu = new ReturnData();
            int _time = Common.NewC.ConvertDateTimeInt(DateTime.Now.AddMinutes(5));
            string Postdata = string.Format("time={0}&token={1}&id={2}&Status={3}",
                                _time,
                            Common.EncryptData.En(Common.AppConfig.Token, _time),
                            Common.EncryptData.En(ID.ToString(),_time),
                            Common.EncryptData.En(Status.ToString(), _time)
                            );
            
            string returnstring = "";
            Common.NewC.POST_SITE_DATA_Cookie(Common.AppConfig.BuyUrl_SetAutoRenewalsStatus, Common.AppConfig.BuyUrl_SetAutoRenewalsStatus, "", "", false, false, new CookieContainer(), Postdata, true, out returnstring, 30000);
            // Reply handling matches the other ReturnData methods, with Code -1 for a reply
            // missing Code or Msg.
            Dictionary<string, object> result = new LinkArtifact.Common.JsonToDictionary().ToDictionary(returnstring);
            try
            {
                retu.Code = Convert.ToInt32(result["Code"]);
                retu.Msg = result["Msg"].ToString();
            }
            catch (Exception er)
            {
                retu.Code = -1;
                retu.Msg = er.Message.ToString();
            }
            return retu;
        }
    }
}
