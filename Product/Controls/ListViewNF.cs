/*
 * Turns on optimized double buffering with all painting done in WM_PAINT, then applies these
 * styles through UpdateStyles.
 */
using System.Windows.Forms;

namespace Product.Controls
{
    /// <summary>
    /// 双缓冲的 ListView，刷新时不闪烁
    /// </summary>
    public class ListViewNF : ListView
    {
        public ListViewNF()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            UpdateStyles();
        }
    }
}
