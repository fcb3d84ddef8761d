/*
 * Plain data for one task row. KeyList and SortList are single strings rather than collections,
 * and Status is a string rather than an int code.
 */
namespace LinkArtifact.Model.UrlBuy.Buy
{
    /// <summary>
    /// 投放任务信息
    /// </summary>
    public class ManageInfo
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string Desc { get; set; }
        public string Url { get; set; }
        public string KeyList { get; set; }
        public string SortList { get; set; }
        public int BaiDuRecord { get; set; }
        public int BR { get; set; }
        public int BRStatus { get; set; }
        public int OutLink { get; set; }
        public int GrayKey { get; set; }
        public int Price { get; set; }
        public int Month { get; set; }
        public int Number { get; set; }
        public int ApplyNumber { get; set; }
        public int PassNumber { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Time is long here, unlike the int Time fields in the top-level Model classes.
        /// </summary>
        public long Time { get; set; }
    }
}
