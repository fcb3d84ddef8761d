/*
 * Plain int and string properties with no logic. Four Old-prefixed ints pair by name with BaiduPc,
 * BaiduPhone, A360Top and SoGouTop, so each can be compared with its counterpart.
 */
namespace LinkArtifact.Model
{
    /// <summary>
    /// 关键字排名监测信息
    /// </summary>
    public class BaiDuTopInfo
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int Time { get; set; }
        public int PcIndex { get; set; }
        public int PhoneIndex { get; set; }
        public int BaiduPc { get; set; }
        public int BaiduPhone { get; set; }
        public int A360Top { get; set; }
        public int SoGouTop { get; set; }
        public int OldBaiduPc { get; set; }
        public int OldBaiduPhone { get; set; }
        public int OldA360Top { get; set; }
        public int OldSoGouTop { get; set; }
    }
}
