/*
 * Plain data for one entry: int ID, WebID and Time, plus the strings WebName and WebUrl, with no
 * validation.
 */
namespace LinkArtifact.Model
{
    /// <summary>
    /// 黑名单信息
    /// </summary>
    public class BlackInfo
    {
        public int ID { get; set; }
        public int WebID { get; set; }
        public string WebName { get; set; }
        public string WebUrl { get; set; }
        public int Time { get; set; }
    }
}
