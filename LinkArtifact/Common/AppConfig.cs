/*
 * 客户端全局配置：令牌、服务器地址、各接口地址以及登录后缓存的数据。
 * Host 取自程序 .config 的 appSettings 键 Host；每个接口地址为 Host + "/ClientAPI/" + 名称，
 * 名称中的下划线变为路径分隔，如 Web_AddUrl 为 /ClientAPI/Web/AddUrl。
 */
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Runtime.CompilerServices;
using LinkArtifact.Model;

namespace LinkArtifact.Common
{
    /// <summary>
    /// Every member is static and every field is public and writable, so all code in the process
    /// shares one copy of the token, the host and the cached lists. The endpoint properties are not
    /// stored: each one is computed again on every read, so if Host is changed later, every address
    /// read after that uses the new host.
    /// </summary>
    public static class AppConfig
    {
        /// <summary>
        /// 登录令牌
        /// </summary>
        public static string Token = "";
        /// <summary>
        /// 服务器地址
        /// </summary>
        public static string Host = ConfigurationManager.AppSettings["Host"] ?? "http://127.0.0.1:18080";
        /// <summary>
        /// 获取用户信息的提交格式：{0} 为加密的令牌，{1} 为时间戳
        /// </summary>
        public static string GetUserInfoPostData = "token={0}&time={1}";

        /// <summary>
        /// Starts as null, unlike the collections below, so readers must check for null before use.
        /// </summary>
        public static UserInfo UserInfo;
        /// <summary>
        /// This list and the two collections after it start empty rather than null, so callers can
        /// enumerate them or add to them without a null check. Assigning a new instance to the
        /// field replaces it for every reader.
        /// </summary>
        public static List<VipPrice> VipPrice = new List<VipPrice>();
        public static List<WebInfo> WebList = new List<WebInfo>();
        /// <summary>
        /// Keys are unique. Setting a value through the indexer with an existing key overwrites its
        /// int value, while Add with a duplicate key throws.
        /// </summary>
        public static Dictionary<string, int> AllWebList = new Dictionary<string, int>();
        /// <summary>
        /// Starts with no columns and no rows, so indexing a named column before the table is
        /// filled throws.
        /// </summary>
        public static DataTable UrlBuyTaskWebList = new DataTable();

        /// <summary>
        /// CallerMemberName makes the compiler pass in the calling member's name, so each getter
        /// below supplies its own property name without repeating it. Example: with Host equal to
        /// X, UrlBuy_Task_ApplyTask yields X/ClientAPI/UrlBuy/Task/ApplyTask. Passing Name
        /// explicitly overrides this.
        /// </summary>
        private static string Api([CallerMemberName] string Name = "")
        {
            // Every underscore becomes a slash and nothing else changes, so the property name is
            // the route. Renaming a property, changing its casing or adding an underscore changes
            // the server path. Host is joined as is, so a Host ending in a slash produces a double
            // slash before ClientAPI.
            return Host + "/ClientAPI/" + Name.Replace("_", "/");
        }

        /// <summary>
        /// Has no underscore, so the path is a single segment: /ClientAPI/AddWithdrawal.
        /// </summary>
        public static string AddWithdrawal { get { return Api(); } }
        /// <summary>
        /// Becomes /ClientAPI/ApplyTask/AD.
        /// </summary>
        public static string ApplyTask_AD { get { return Api(); } }
        public static string Apply_Del { get { return Api(); } }
        public static string Apply_GetList { get { return Api(); } }
        public static string Apply_PassOrNoPass { get { return Api(); } }
        public static string Apply_Post { get { return Api(); } }
        /// <summary>
        /// Two underscores give three segments: /ClientAPI/Apply/Super/Post.
        /// </summary>
        public static string Apply_Super_Post { get { return Api(); } }
        /// <summary>
        /// Casing is copied into the path, so the BaiDu and Baidu properties here produce
        /// differently cased routes. Making their spelling match would change which URL each one
        /// requests.
        /// </summary>
        public static string BaiDuKeyInfoGetSearchInfo { get { return Api(); } }
        public static string BaiDuKeyInfoGetWebList { get { return Api(); } }
        public static string BaiDuKeyInfoSetIndexInfo { get { return Api(); } }
        public static string BaiDuKeyInfo_DelKey { get { return Api(); } }
        public static string BaiduKeyInfoAddWeb { get { return Api(); } }
        public static string BaiduKeyInfoGetKeyInfo { get { return Api(); } }
        public static string BaiduKeyInfoGetKeyList { get { return Api(); } }
        public static string BaiduKeyInfo_AddKey { get { return Api(); } }
        public static string BlackListUser_Add { get { return Api(); } }
        /// <summary>
        /// Maps to /ClientAPI/BlackListUser/Add/PostList, one segment deeper than
        /// BlackListUser_Add.
        /// </summary>
        public static string BlackListUser_Add_PostList { get { return Api(); } }
        public static string BlackListUser_Del { get { return Api(); } }
        public static string BlackListUser_Get { get { return Api(); } }
        public static string BlackList_Add { get { return Api(); } }
        public static string BlackList_Add_PostList { get { return Api(); } }
        public static string BlackList_Del { get { return Api(); } }
        public static string BlackList_Get { get { return Api(); } }
        public static string BuyUrl_GetUserNameForUrl { get { return Api(); } }
        public static string BuyUrl_Log_PriceList { get { return Api(); } }
        public static string BuyUrl_Monitor { get { return Api(); } }
        public static string BuyUrl_SetAutoRenewalsStatus { get { return Api(); } }
        public static string BuyUrl_SetStatus_Lost { get { return Api(); } }
        public static string BuyUrl_Web_GetWebList { get { return Api(); } }
        public static string Complaints_Add { get { return Api(); } }
        /// <summary>
        /// A single segment, /ClientAPI/F5, distinct from the routes for UrlBuy_UrlBuy_F5 and
        /// Yun_F5Info.
        /// </summary>
        public static string F5 { get { return Api(); } }
        public static string GetApplyList { get { return Api(); } }
        public static string GetServerList { get { return Api(); } }
        /// <summary>
        /// The whole name is used, including the Url suffix, so the route is
        /// /ClientAPI/GetUserInfoUrl.
        /// </summary>
        public static string GetUserInfoUrl { get { return Api(); } }
        public static string GetWebPrefix { get { return Api(); } }
        public static string GetWithdrawalList { get { return Api(); } }
        public static string Hall_GetAllWebIDAll { get { return Api(); } }
        public static string Hall_GetList { get { return Api(); } }
        public static string PostDel { get { return Api(); } }
        public static string Post_AddWaiBuLink { get { return Api(); } }
        public static string Post_Get { get { return Api(); } }
        public static string Post_UpLink { get { return Api(); } }
        public static string Push_Get { get { return Api(); } }
        public static string Reg { get { return Api(); } }
        public static string RevocationLink { get { return Api(); } }
        public static string SendMailCode { get { return Api(); } }
        public static string SendRegCode { get { return Api(); } }
        public static string SendTelCode { get { return Api(); } }
        public static string SetNewPassWordForMail { get { return Api(); } }
        public static string SetNewPassWordForTel { get { return Api(); } }
        public static string TJ_GetTJInfo { get { return Api(); } }
        public static string TJ_GetTJList { get { return Api(); } }
        public static string TJ_GetTJTopList { get { return Api(); } }
        public static string Tools_A360Index { get { return Api(); } }
        public static string UrlBuy_Cart_Add { get { return Api(); } }
        public static string UrlBuy_Cart_Del { get { return Api(); } }
        public static string UrlBuy_Cart_Get { get { return Api(); } }
        public static string UrlBuy_Cart_PutIn { get { return Api(); } }
        public static string UrlBuy_DelInfo { get { return Api(); } }
        public static string UrlBuy_EndTask { get { return Api(); } }
        public static string UrlBuy_GetByWebList { get { return Api(); } }
        public static string UrlBuy_GetList { get { return Api(); } }
        public static string UrlBuy_GetSellList { get { return Api(); } }
        public static string UrlBuy_Manage_ExportOkList { get { return Api(); } }
        public static string UrlBuy_Manage_GetList { get { return Api(); } }
        public static string UrlBuy_Manage_GetManageList { get { return Api(); } }
        /// <summary>
        /// Spelled Menage, unlike the Manage properties above it, and the path follows that
        /// spelling: /ClientAPI/UrlBuy/Menage/GetPrice.
        /// </summary>
        public static string UrlBuy_Menage_GetPrice { get { return Api(); } }
        public static string UrlBuy_ResetDetect { get { return Api(); } }
        public static string UrlBuy_SetUrge { get { return Api(); } }
        public static string UrlBuy_SetUrlBuyPrice { get { return Api(); } }
        public static string UrlBuy_StopTask { get { return Api(); } }
        /// <summary>
        /// The single underscore splits the name, yielding /ClientAPI/UrlBuy/StopTaskAsString next
        /// to /ClientAPI/UrlBuy/StopTask.
        /// </summary>
        public static string UrlBuy_StopTaskAsString { get { return Api(); } }
        public static string UrlBuy_Task_Add { get { return Api(); } }
        public static string UrlBuy_Task_ApplyTask { get { return Api(); } }
        public static string UrlBuy_Task_Edit { get { return Api(); } }
        public static string UrlBuy_Task_GetLinkList { get { return Api(); } }
        public static string UrlBuy_Task_GetOkApplyList { get { return Api(); } }
        public static string UrlBuy_Task_GetWebUrlAndKey { get { return Api(); } }
        public static string UrlBuy_Task_OkOrNo { get { return Api(); } }
        public static string UrlBuy_Task_Pay { get { return Api(); } }
        public static string UrlBuy_Task_RefuseTask { get { return Api(); } }
        public static string UrlBuy_Task_Renewals { get { return Api(); } }
        public static string UrlBuy_Task_RevocationApply { get { return Api(); } }
        public static string UrlBuy_Task_TaskPassLink { get { return Api(); } }
        /// <summary>
        /// The repeated segment is kept: /ClientAPI/UrlBuy/UrlBuy/F5.
        /// </summary>
        public static string UrlBuy_UrlBuy_F5 { get { return Api(); } }
        public static string UrlBuy_Web_Withdraw { get { return Api(); } }
        /// <summary>
        /// Has no underscore and maps to one segment, while User_EditPassWord maps to
        /// /ClientAPI/User/EditPassWord.
        /// </summary>
        public static string UserEditInfo { get { return Api(); } }
        public static string User_EditPassWord { get { return Api(); } }
        public static string Web_AddUrl { get { return Api(); } }
        public static string Web_DelUrl { get { return Api(); } }
        public static string Web_EditUrl { get { return Api(); } }
        public static string Web_GetKeyList { get { return Api(); } }
        public static string Web_GetListUrl { get { return Api(); } }
        public static string Web_GetTimeoutList { get { return Api(); } }
        public static string Web_JiankongUrl { get { return Api(); } }
        public static string Web_PauseUrl { get { return Api(); } }
        public static string Web_UpDateUrl { get { return Api(); } }
        public static string Web_Verify { get { return Api(); } }
        public static string Web_VerifyForMeta { get { return Api(); } }
        /// <summary>
        /// Maps to /ClientAPI/Web/YanZ.
        /// </summary>
        public static string Web_YanZ { get { return Api(); } }
        public static string Yun_F5Info { get { return Api(); } }
        /// <summary>
        /// Maps to /ClientAPI/Yun/SetKeyIsOK; like every property here, it is recomputed from Host
        /// on each read.
        /// </summary>
        public static string Yun_SetKeyIsOK { get { return Api(); } }
    }
}
