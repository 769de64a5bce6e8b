/*
 * The program's settings and texts. CSysMess holds them while the program runs: the language,
 * the text table and the settings. CCommon loads both from the files beside the program and saves
 * the settings back.
 */
using System.Data;
using System.IO;
using System.Xml.Serialization;

namespace DevOpt
{
    /// <summary>
    /// 系统设置
    /// </summary>
    public class CSystemSet
    {
        /// <summary>
        /// The program's name, shown in its title and so in the taskbar.
        /// </summary>
        public string AppText = "AppClient";
    }

    /// <summary>
    /// 系统信息
    /// </summary>
    public static class CSysMess
    {
        /// <summary>
        /// Language of the texts: CN or EN.
        /// </summary>
        public static string SysLang = "CN";

        /// <summary>
        /// Text table: frm, ctype, texttype, langid, cname, ctext.
        /// </summary>
        public static DataTable TextDt = new DataTable();

        public static CSystemSet SystemSet = new CSystemSet();
    }

    /// <summary>
    /// 公共操作
    /// </summary>
    public static class CCommon
    {
        private static readonly string ProgramFolder = Path.GetDirectoryName(typeof(CCommon).Assembly.Location);

        /// <summary>
        /// Settings file beside the program.
        /// </summary>
        public static string SystemSetFile = Path.Combine(ProgramFolder, "SystemSet.xml");

        /// <summary>
        /// Text table file beside the program.
        /// </summary>
        public static string TextFile = Path.Combine(ProgramFolder, "TextTable.xml");

        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(CSystemSet));

        /// <summary>
        /// Reads the settings file; with none, the settings keep their defaults.
        /// </summary>
        public static void LoadSystemSet()
        {
            if (!File.Exists(SystemSetFile))
            {
                CSysMess.SystemSet = new CSystemSet();
                return;
            }
            using (FileStream stream = File.OpenRead(SystemSetFile))
            {
                CSysMess.SystemSet = (CSystemSet)Serializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// Writes the settings file.
        /// </summary>
        public static void SaveSystemSet()
        {
            using (FileStream stream = File.Create(SystemSetFile))
            {
                Serializer.Serialize(stream, CSysMess.SystemSet);
            }
        }

        /// <summary>
        /// Reads the text table.
        /// </summary>
        public static void LoadTextDt()
        {
            DataTable dt = new DataTable();
            dt.ReadXml(TextFile);
            CSysMess.TextDt = dt;
        }
    }
}
