using System.Drawing;
using System.Windows.Forms;

namespace LinkArtifact.NewFile
{
    /// <summary>
    /// 程序窗口的基类。窗口按 6x12 的默认字体（中文系统的宋体 9pt）逐像素设计，
    /// 默认字体不同（如 Mono 下）时不按字体缩放，否则列表会盖住分页按键。
    /// </summary>
    public class BaseForm2 : Product.Code.baseForm
    {
        protected override bool ScaleChildren
        {
            get { return false; }
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
        }
    }
}
