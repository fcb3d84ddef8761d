/*
 * Carries one application as public get/set properties with no logic. Unset strings stay null,
 * numbers stay zero and the bool stays false.
 */
namespace LinkArtifact.Model
{
    /// <summary>
    /// 友链申请信息
    /// </summary>
    public class ApplyInfo
    {
        public int ID { get; set; }
        public int WebID { get; set; }
        /// <summary>
        /// The To-prefixed properties mirror the unprefixed ones for the other side: WebID, UserID,
        /// Key, Url and QQ.
        /// </summary>
        public int ToWebID { get; set; }
        public int UserID { get; set; }
        public int ToUserID { get; set; }
        public string Key { get; set; }
        public string ToKey { get; set; }
        public string Url { get; set; }
        public string ToUrl { get; set; }
        public string QQ { get; set; }
        public string ToQQ { get; set; }
        public string UserData { get; set; }
        public int Sort { get; set; }
        public int Status { get; set; }
        public int Time { get; set; }
        public int LinkTime { get; set; }
        /// <summary>
        /// Online is the only bool. Status and Sort are int codes whose values this class does not
        /// constrain.
        /// </summary>
        public bool Online { get; set; }
        public int Site { get; set; }
        public int Domain { get; set; }
        public int BaiduRecord { get; set; }
        public int AZBR { get; set; }
        public int ZZBR { get; set; }
        public int OutLink { get; set; }
    }
}
