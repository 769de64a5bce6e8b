using System.Data;
using System.Windows.Forms;
using DevOpt;

namespace AppClient
{
    /// <summary>
    /// 程序公共方法
    /// </summary>
    public static class AppCommon
    {
        /// <summary>
        /// Puts the program's name into the form's title, which is what the taskbar shows.
        /// </summary>
        public static void InitilSystemSet(Form form)
        {
            form.Text = CSysMess.SystemSet.AppText;
        }

        /// <summary>
        /// The text of that code in the current language, or the code itself when there is none.
        /// </summary>
        public static string GetText(string code)
        {
            DataRow[] dr = CSysMess.TextDt.Select("cname='" + code.Replace("'", "''") + "' and langid='" + CSysMess.SysLang + "'");
            return dr.Length > 0 ? dr[0]["ctext"].ToString() : code;
        }
    }
}
