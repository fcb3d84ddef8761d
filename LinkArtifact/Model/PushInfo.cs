/*
 * Plain data: the strings Title, Image, Data and Url, plus int ID and Status, with no checks on
 * any value.
 */
namespace LinkArtifact.Model
{
    /// <summary>
    /// 推送信息
    /// </summary>
    public class PushInfo
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string Image { get; set; }
        public string Data { get; set; }
        public string Url { get; set; }
        public int Status { get; set; }
    }
}
