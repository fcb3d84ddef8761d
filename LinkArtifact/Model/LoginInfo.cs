/*
 * Plain result data: an int Code, a string Msg, and a string Token of the same type as
 * AppConfig.Token.
 */
namespace LinkArtifact.Model
{
    /// <summary>
    /// 登录信息
    /// </summary>
    public class LoginInfo
    {
        public int Code { get; set; }
        public string Msg { get; set; }
        public string Token { get; set; }
    }
}
