/*
 * Flat data for one item, with no logic. It has paired fields for both sides (Key/ToKey,
 * Url/ToUrl, QQ/ToQQ, Online/ToOnline, UserTime/ToUserTime) plus nine fields carrying the
 * z_WebList_ prefix.
 */
namespace LinkArtifact.Model
{
    /// <summary>
    /// 排名项目信息
    /// </summary>
    public class PassInfo
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public string Key { get; set; }
        public string Url { get; set; }
        public string ToKey { get; set; }
        public string ToUrl { get; set; }
        public string QQ { get; set; }
        public string ToQQ { get; set; }
        public string Memo { get; set; }
        public int EndTime { get; set; }
        public int UserTime { get; set; }
        public int ToUserTime { get; set; }
        public int LastUpTime { get; set; }
        public int LanMuIsTrue { get; set; }
        public bool Online { get; set; }
        public bool ToOnline { get; set; }
        /// <summary>
        /// The z_WebList_ prefix keeps these separate from the unprefixed fields; every one except
        /// z_WebList_Name is int.
        /// </summary>
        public string z_WebList_Name { get; set; }
        public int z_WebList_360Record { get; set; }
        public int z_WebList_AZBR { get; set; }
        public int z_WebList_ZZBR { get; set; }
        public int z_WebList_BaiDuRecord { get; set; }
        public int z_WebList_BaiDuTime { get; set; }
        public int z_WebList_GoogleRecord { get; set; }
        public int z_WebList_OutLinks { get; set; }
        public int z_WebList_PR { get; set; }
    }
}
