/*
 * Holds filter values as plain properties. Three Min/Max pairs bound PR, ZZBR and AZBR; the rest
 * are single int values plus a string Key.
 */
namespace LinkArtifact.Model
{
    /// <summary>
    /// 友链大厅查询条件
    /// </summary>
    public class HallCondition
    {
        public string Key { get; set; }
        public int SortID { get; set; }
        public int Status { get; set; }
        public int IsOnline { get; set; }
        public int BaiDuRecord { get; set; }
        public int GoogleRecord { get; set; }
        /// <summary>
        /// A360Reocrd keeps this spelling, so any code that binds by property name must use it
        /// exactly as written.
        /// </summary>
        public int A360Reocrd { get; set; }
        public int BaiDuTime { get; set; }
        public int MinPR { get; set; }
        public int MaxPR { get; set; }
        public int MinZZBR { get; set; }
        public int MaxZZBR { get; set; }
        public int MinAZBR { get; set; }
        public int MaxAZBR { get; set; }
        public int OutLink { get; set; }
        public int UpTime { get; set; }
    }
}
