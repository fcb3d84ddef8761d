/*
 * Plain settable properties for one withdrawal record; the amount, the status and the time are all
 * integers.
 */
namespace LinkArtifact.Model
{
    /// <summary>
    /// 提现记录
    /// </summary>
    public class WithdrawalInfo
    {
        public string Alipay { get; set; }
        public int Price { get; set; }
        public int Status { get; set; }
        public int Time { get; set; }
    }
}
