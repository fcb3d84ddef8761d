/*
 * Exercises the account API (User and Reg) against the server run by the shared StubFixture. Reset
 * and registration tests read the six-digit code that the server records in outbox.txt and then
 * submit it. AppConfig.Token decides which user acts. Tests that change it put "TOKEN" back in a
 * finally block, because the value is static and is seen by every later test. The password test
 * ends by setting demo123 again, so other tests can still rely on that password.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LinkArtifact.Common;
using LinkArtifact.Dal.API;
using LinkArtifact.Model;
using Xunit;

public class AccountTests : IClassFixture<StubFixture>
{
    private readonly StubFixture Stub;

    public AccountTests(StubFixture Stub)
    {
        this.Stub = Stub;
    }

    /// <summary>替身“发出”的最后一个验证码（替身把邮件与短信写入 outbox.txt）</summary>
    private static string Sent(string To)
    {
        // Takes the last outbox line whose second tab-separated field is the recipient, so a
        // repeated send yields the newest code. Last throws if nothing was ever sent to To.
        string line = File.ReadAllLines(Path.Combine(Application.StartupPath, "outbox.txt")).Last(l => l.Split('\t')[1] == To);
        // The code is the six digits at the end of the line; a line without them gives an empty
        // string.
        return Regex.Match(line, "\\d{6}$").Value;
    }

    [Fact]
    public void GetReadsProfileAndEditInfoChangesIt()
    {
        UserInfo u = User.Get();
        Assert.Equal(1, u.Code);
        Assert.Equal(1, u.ID);
        Assert.Equal("demo", u.UserName);
        Assert.Equal(1, u.Level);
        Assert.Equal(1690000000, u.Time);
        Assert.Equal(1700200000, u.LastLoginTime);
        Assert.Equal("demo@example.com", u.Mail);
        Assert.Equal("13800000000", u.Tel);
        // ImageUrl comes back as an absolute address built on the server host, not as a relative
        // path.
        Assert.Equal(Stub.Host + "/Images/demo.png", u.ImageUrl);
        Assert.False(u.WxOpenID);

        // The arguments go in the order QQ, mail, phone, pay account; Code 1 means the server
        // accepted the change.
        Assert.Equal(1, User.EditInfo("20002", "new@example.com", "13900000000", "pay@example.com", 1).Code);
        u = User.Get();
        Assert.Equal("20002", u.QQ);
        Assert.Equal("new@example.com", u.Mail);
        Assert.Equal("13900000000", u.Tel);
        Assert.Equal("pay@example.com", u.PayAccount);
        Assert.Equal("demo", u.UserName);

        // An unknown token makes Get answer Code -1 instead of a profile.
        AppConfig.Token = "NO-SUCH-TOKEN";
        try
        {
            Assert.Equal(-1, User.Get().Code);
        }
        finally
        {
            AppConfig.Token = "TOKEN";
        }
    }

    [Fact]
    public void EditPassWordChecksTheOldOne()
    {
        // The current profile is placed in AppConfig.UserInfo before any password change, both
        // here and in the reset test.
        AppConfig.UserInfo = User.Get();
        Assert.Equal(0, User.EditPassWord("wrong", "demo456").Code);
        Assert.Equal(1, User.EditPassWord("demo123", "demo456").Code);
        // After the change the old password demo123 no longer counts, so this call is refused.
        Assert.Equal(0, User.EditPassWord("demo123", "demo789").Code);
        // Puts demo123 back so the other tests still log in with the sample password.
        Assert.Equal(1, User.EditPassWord("demo456", "demo123").Code);
    }

    [Fact]
    public void ResetByMailOrTelNeedsTheCodeSent()
    {
        // The mail address belongs to another account, so no code is sent.
        Assert.Equal(0, User.SendMailCode("other", "demo@example.com").Code);
        Assert.Equal(1, User.SendMailCode("other", "other@example.com").Code);
        string code = Sent("other@example.com");
        // "000000" is not the code that was sent, so it is refused.
        Assert.Equal(0, User.SetNewPassWordForMail("mail123", "other", "other@example.com", "000000").Code);
        Assert.Equal(1, User.SetNewPassWordForMail("mail123", "other", "other@example.com", code).Code);
        // Reusing the same code fails, so each code works only once.
        Assert.Equal(0, User.SetNewPassWordForMail("mail456", "other", "other@example.com", code).Code);

        Assert.Equal(0, User.SendTelCode("other", "13800000000").Code);
        Assert.Equal(1, User.SendTelCode("other", "13800000001").Code);
        code = Sent("13800000001");
        // A wrong code is refused on the phone path as well.
        Assert.Equal(0, User.SetNewPassWordForTel("tel123", "other", "13800000001", "000000").Code);
        Assert.Equal(1, User.SetNewPassWordForTel("tel123", "other", "13800000001", code).Code);

        // 新密码生效：以 other 的令牌修改密码，旧的已不对
        AppConfig.Token = "TOKEN2";
        try
        {
            AppConfig.UserInfo = User.Get();
            // mail123 was replaced by the later phone reset, so it is no longer the current
            // password.
            Assert.Equal(0, User.EditPassWord("mail123", "other123").Code);
            Assert.Equal(1, User.EditPassWord("tel123", "other123").Code);
        }
        finally
        {
            AppConfig.Token = "TOKEN";
        }
    }

    [Fact]
    public void RegNeedsTheTelCodeAndTheUserIsThenKnown()
    {
        // The server refuses to send a registration code to 13800000001 and accepts an unused
        // number.
        Assert.Equal(0, Reg.SendRegCode(13800000001).Code);
        Assert.Equal(1, Reg.SendRegCode(13700000000).Code);
        string code = Sent("13700000000");
        // A wrong code does not register the user.
        Assert.Equal(0, Reg.Go("newbie", "pw123", "newbie@example.com", 30003, 13700000000, "000000").Code);
        // Before registration the server does not know "newbie", so it refuses a mail code for
        // that name.
        Assert.Equal(0, User.SendMailCode("newbie", "newbie@example.com").Code);
        Assert.Equal(1, Reg.Go("newbie", "pw123", "newbie@example.com", 30003, 13700000000, code).Code);
        Assert.Equal(1, User.SendMailCode("newbie", "newbie@example.com").Code);
        // Repeating the registration with the spent code and the same name is refused.
        Assert.Equal(0, Reg.Go("newbie", "pw123", "x@example.com", 30004, 13700000000, code).Code);
    }
}
