/*
 * Writes tabular data to a file as an HTML table that Excel can open, either from a DataTable
 * directly or from a ListView first copied into a DataTable of strings. Both export paths bind the
 * table to a new GridView with paging off, render it to a string, and write that text after a
 * content-type meta tag. A null table writes no file.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Security.Cryptography;

//导出Excel用到System.Web和System.Web.UI.WebControls这二个DLL
using System.IO;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace LinkArtifact.Dal
{
    public static class DataTableToExcel
    {
        /// <summary>
        /// Passes the ListView through listViewToDataTable and then renders it the same way the
        /// DataTable overload does. listViewToDataTable never returns null, so this path always
        /// writes a file.
        /// </summary>
        public static void DataTable1Excel(ListView temp, string Path)
        {
            try
            {
                DataTable dtData = listViewToDataTable(temp);
                StringWriter sw = null;
                HtmlTextWriter htw = null;
                if (dtData != null)
                {
                    sw = new StringWriter();
                    htw = new HtmlTextWriter(sw);

                    GridView gv = new GridView();
                    gv.DataSource = dtData.DefaultView;
                    // With paging off, DataBind puts every row into the rendered table instead of
                    // only the first page.
                    gv.AllowPaging = false;
                    gv.DataBind();
                    gv.RenderControl(htw);
                    // WriteAllText creates the file at Path or overwrites it if it exists.
                    File.WriteAllText(Path, "<meta http-equiv=\"Content-Type\" content=\"text/html;charset=utf-8\"/>" + sw.ToString(), Encoding.UTF8);
                }
            }
            catch (Exception se)
            {
                throw se;
            }
        }
        public static void DataTable1Excel(DataTable dtData, string Path)
        {
            try
            {
                StringWriter sw = null;
                HtmlTextWriter htw = null;
                if (dtData != null)
                {
                    sw = new StringWriter();
                    htw = new HtmlTextWriter(sw);

                    GridView gv = new GridView();
                    gv.DataSource = dtData.DefaultView;
                    gv.AllowPaging = false;
                    gv.DataBind();
                    gv.RenderControl(htw);
                    File.WriteAllText(Path, "<meta http-equiv=\"Content-Type\" content=\"text/html;charset=utf-8\"/>" + sw.ToString(), Encoding.UTF8);
                }
            }
            catch (Exception se)
            {
                throw se;
            }
        }

        /// <summary>
        /// ListView转换成DataTable      
        /// </summary>
        /// <param name="lv"></param>
        /// <returns></returns>
        static DataTable listViewToDataTable(ListView lv)
        {
            DataTable dt = new DataTable();
            dt.Clear();
            dt.Columns.Clear();

            //表头名字
            for (int i = 0; i < lv.Columns.Count - 1;i++ )
            {
                // Every column is typed string and takes its header's trimmed text as its name, so
                // two headers with the same trimmed text make Columns.Add throw
                // DuplicateNameException.
                dt.Columns.Add(lv.Columns[i].Text.Trim(), typeof(string));
            }

            for (int i = 0;i < lv.Items.Count;i++ )
            {
                DataRow dr = dt.NewRow();
                for (int di = 0;di < lv.Columns.Count - 1;di ++)
                {
                    try
                    {
                        // Subitem 0 holds the item's own text, so cell di lines up with column di.
                        // An item with fewer subitems throws here, and that cell gets an empty
                        // string instead.
                        dr[di] = lv.Items[i].SubItems[di].Text.Trim();
                    }
                    catch
                    {
                        dr[di] = "";
                    }
                }
                dt.Rows.Add(dr);
            }

            return dt;
        }
    }
}
