/*
 * Title and Data are strings; Status, Top and Time are ints, and nothing here constrains their
 * values.
 */
namespace LinkArtifact.Model
{
    /// <summary>
    /// 公告
    /// </summary>
    public class Bulletin
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string Data { get; set; }
        public int Status { get; set; }
        public int Top { get; set; }
        public int Time { get; set; }
    }
}
