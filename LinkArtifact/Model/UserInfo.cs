/*
 * Plain data that combines a Code and Msg pair with the account fields. AppConfig.UserInfo holds
 * one such instance and is null until it is assigned.
 */
namespace LinkArtifact.Model
{
    /// <summary>
    /// 会员信息
    /// </summary>
    public class UserInfo
    {
        public int Code { get; set; }
        public string Msg { get; set; }
        public int ID { get; set; }
        public string UserName { get; set; }
        public int Status { get; set; }
        public int Time { get; set; }
        public int Level { get; set; }
        public int LevelTime { get; set; }
        public int AdminID { get; set; }
        public int SMSNumber { get; set; }
        /// <summary>
        /// LoginTime, LastLoginTime and RegTime are int, the same type that NewC.ConvertDateTimeInt
        /// returns.
        /// </summary>
        public int LoginTime { get; set; }
        public int LastLoginTime { get; set; }
        public string LastLoginIP { get; set; }
        public int RegTime { get; set; }
        public string RegIP { get; set; }
        public string ImageUrl { get; set; }
        public string Mail { get; set; }
        public string Tel { get; set; }
        public string QQ { get; set; }
        public string PayAccount { get; set; }
        /// <summary>
        /// WxOpenID is a bool rather than a string, so it holds only true or false.
        /// </summary>
        public bool WxOpenID { get; set; }
    }
}
