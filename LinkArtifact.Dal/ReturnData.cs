namespace LinkArtifact.Dal
{
    /// <summary>
    /// 接口返回结果：Code 为状态码，Msg 为说明，Data 为附带数据
    /// </summary>
    public class ReturnData
    {
        public int Code { get; set; }
        public string Msg { get; set; }
        public string Data { get; set; }
    }
}
