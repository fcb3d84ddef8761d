namespace LinkArtifact.NewFile
{
    /// <summary>
    /// 程序窗口的基类
    /// </summary>
    public class BaseForm2 : Product.Code.baseForm
    {
    }
}
