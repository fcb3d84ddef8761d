/*
 * STAND-IN (stubs/): the account endpoints: user, registration, referral (TJ), keyword-rank (BaiDuKeyInfo) and Yun (see Server.cs).
 */
namespace LinkArtifact.Stub
{
    static partial class Server
    {
        static void RegisterAccount()
        {
        }
    }
}
