/*
 * Shows a modal message box with an OK button and an error or information icon, chosen by IsError.
 * The box appears only when LinkArtifact.Dal.MessMsg.Go returns true for the given Sort.
 */
using System.Windows.Forms;

namespace LinkArtifact.Cs
{
    /// <summary>
    /// 提示消息：客户端设置允许该类消息时才显示
    /// </summary>
    public static class MessMsg
    {
        public static void Go(string Title, string Text, string Sort, bool IsError)
        {
            // The Dal class has the same name as this one, so the full namespace is needed to call
            // it.
            if (LinkArtifact.Dal.MessMsg.Go(Sort))
            {
                MessageBox.Show(Text, Title, MessageBoxButtons.OK, IsError ? MessageBoxIcon.Error : MessageBoxIcon.Information);
            }
        }
    }
}
