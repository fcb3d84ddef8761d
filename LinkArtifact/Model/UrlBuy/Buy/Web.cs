/*
 * Flat data for one row, with no logic. Online, Urge, QQ and Time are long; EarnPrice is double
 * while Price is int; Status and Sort are strings.
 */
namespace LinkArtifact.Model.UrlBuy.Buy
{
    /// <summary>
    /// 交易网站信息
    /// </summary>
    public class Web
    {
        public int WebID { get; set; }
        public int ListID { get; set; }
        public int TKID { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
        public string ToUrl { get; set; }
        public string Key { get; set; }
        public string Sort { get; set; }
        public string Status { get; set; }
        public int BaiDuRecord { get; set; }
        public int AZBR { get; set; }
        public int ZZBR { get; set; }
        public int OutLinks { get; set; }
        public int LanMuIsTrue { get; set; }
        public int GrayKey { get; set; }
        public long Online { get; set; }
        public int OnTime { get; set; }
        public int Price { get; set; }
        public double EarnPrice { get; set; }
        public int Month { get; set; }
        public int Number { get; set; }
        /// <summary>
        /// Apply, Pass, Ok and No are independent int counts, and no rule here ties them together.
        /// </summary>
        public int Apply { get; set; }
        public int Pass { get; set; }
        public int Ok { get; set; }
        public int No { get; set; }
        public long Urge { get; set; }
        public long QQ { get; set; }
        public int Auto { get; set; }
        public long Time { get; set; }
    }
}
