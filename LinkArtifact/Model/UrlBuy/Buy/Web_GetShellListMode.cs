/*
 * Plain query parameters: Page, Min/Max pairs for BR, BaiduRecord and Price, and int switches such
 * as MGKey, Online, IsShell and IsSensitiveKey. Nothing checks that each Min is at most its Max.
 */
namespace LinkArtifact.Model.UrlBuy.Buy
{
    /// <summary>
    /// 发布列表查询参数
    /// </summary>
    public class Web_GetShellListMode
    {
        public int Page { get; set; }
        public string Key { get; set; }
        public string SortList { get; set; }
        public int BrStatus { get; set; }
        public int MinBR { get; set; }
        public int MaxBR { get; set; }
        public int MinBaiduRecord { get; set; }
        public int MaxBaiduRecord { get; set; }
        public int Outlink { get; set; }
        public int MinPrice { get; set; }
        public int MaxPrice { get; set; }
        public int MGKey { get; set; }
        public int Online { get; set; }
        public int IsShell { get; set; }
        public int IsSensitiveKey { get; set; }
        public int Status { get; set; }
    }
}
