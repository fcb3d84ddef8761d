/*
 * Plain data for one log entry. Price and Balance are float, so amounts can carry fractions
 * subject to float rounding, and Time is long.
 */
namespace LinkArtifact.Model.UrlBuy.Buy
{
    /// <summary>
    /// 价格记录
    /// </summary>
    public class PriceLog
    {
        public string Water { get; set; }
        public int Type { get; set; }
        public float Price { get; set; }
        public float Balance { get; set; }
        public string Memo { get; set; }
        public int Status { get; set; }
        public long Time { get; set; }
    }
}
