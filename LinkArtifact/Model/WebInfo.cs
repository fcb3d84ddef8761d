/*
 * Flat data for one site with no logic; AppConfig.WebList holds a list of these. Fields group by
 * prefix: A360, BaiDu and Google figures, a PP_ group and Status_ flags, plus keyword strings and
 * price fields.
 */
namespace LinkArtifact.Model
{
    /// <summary>
    /// 网站信息
    /// </summary>
    public class WebInfo
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public int WebListID { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public string WebPrefix { get; set; }
        public string Sort { get; set; }
        public int SortID { get; set; }
        public int Status { get; set; }
        public int Time { get; set; }
        public int Count { get; set; }
        public int Timeout { get; set; }
        public int IsPause { get; set; }
        public int IsOnline { get; set; }
        /// <summary>
        /// IsTrue is a bool, while IsPause, IsOnline, IsYunLink, IsGrayKey and IsBuy are int.
        /// </summary>
        public bool IsTrue { get; set; }
        public int IsYunLink { get; set; }
        /// <summary>
        /// The lowercase name is kept as written, so binding by name must match it exactly.
        /// </summary>
        public int jiankong { get; set; }
        public int LinkTime { get; set; }
        public int LevelTime { get; set; }
        public int LastUpDateTime { get; set; }
        public int LastUpDateTime_Day { get; set; }
        public int A360BackLinks { get; set; }
        public int A360Record { get; set; }
        public int A360Time { get; set; }
        public int BaiDuBackLinks { get; set; }
        public int BaiDuRecord { get; set; }
        public int BaiDuTime { get; set; }
        public int GoogleBackLinks { get; set; }
        public int GoogleRecord { get; set; }
        public int AZBR { get; set; }
        public int ZZBR { get; set; }
        public int PR { get; set; }
        public int OutLinks { get; set; }
        public int LanMuIsTrue { get; set; }
        public int Site { get; set; }
        public int Domain { get; set; }
        /// <summary>
        /// The ten PP_ fields are separate from the unprefixed BaiDuRecord, PR and similar fields,
        /// and PP_SortList is the only string among them.
        /// </summary>
        public int PP_360Record { get; set; }
        public int PP_BaiDuRecord { get; set; }
        public int PP_BaiDuTime { get; set; }
        public int PP_BaiDuIsTrue { get; set; }
        public int PP_BR { get; set; }
        public int PP_BRStatus { get; set; }
        public int PP_GoogleRecord { get; set; }
        public int PP_OutLink { get; set; }
        public int PP_PR { get; set; }
        public string PP_SortList { get; set; }
        public int Status_EJYM { get; set; }
        public int Status_LM { get; set; }
        public int Status_SY { get; set; }
        /// <summary>
        /// KeyList and ToKeys hold keywords as single strings, not collections.
        /// </summary>
        public string KeyList { get; set; }
        public string ToKeys { get; set; }
        public int IsGrayKey { get; set; }
        public int Price { get; set; }
        public int IsBuy { get; set; }
        /// <summary>
        /// EarnPrice is float here but double in UrlBuy.Buy.Web, while Price is int in both
        /// classes.
        /// </summary>
        public float EarnPrice { get; set; }
    }
}
