/*
 * Entry point. With /setting it opens the settings dialog. Otherwise it reads an order message
 * from standard input, runs the parser chain listed in Parsers.xml over it into one
 * ExpressMessage, and prints the columns chosen in the settings as caption：value lines. Columns
 * builds the field-and-caption list from DisplayName attributes, and both the printout and the
 * settings dialog use it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;
using Evmenia.DranoNo.Windows.Entities;
using WSHelper.Entities;
using WSHelper.Helper;
using WSHelper.Parser;

namespace WSHelper
{
    static class Program
    {
        /// <summary>
        /// 无参数：从标准输入读取订单信息，输出快递单；参数 /setting：打开设置窗口
        /// </summary>
        [STAThread]
        internal static void Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "/setting")
            {
                Application.EnableVisualStyles();
                CreateSettingDialog().ShowDialog();
                return;
            }

            ExpressMessage form = Parse(Console.In.ReadToEnd());
            List<KeyValuePair<string, string>> columns = Columns();
            foreach (string column in UserSetting.ShowColumns.Split(','))
            {
                // Every name in ShowColumns must be a property of ExpressMessage for the indexer
                // to resolve it; a name without a caption prints an empty caption, because Find
                // returns a default pair.
                Console.WriteLine(columns.Find(item => item.Key == column).Value + "：" + form[column]);
            }
        }

        /// <summary>
        /// 按Parsers.xml的顺序执行解析器，再以默认寄件人补全寄件人资料
        /// </summary>
        internal static ExpressMessage Parse(string content)
        {
            ExpressMessage form = new ExpressMessage();
            // One serializer is reused; naming its root Parser lets each Parser element
            // deserialize directly into that parser's list of matches.
            XmlSerializer serializer = new XmlSerializer(typeof(List<ParserMatch>), new XmlRootAttribute("Parser"));
            BaseParser parser = null;
            foreach (XElement item in XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Parsers.xml")).Elements("Parser"))
            {
                string name = (string)item.Attribute("Name");
                // Only the first parser is built from the raw content. Each later one is built
                // from the previous parser, which chains them in file order.
                parser = parser == null ? BaseParser.CreateInstance(name, form, content) : BaseParser.CreateInstance(name, parser);
                // ParserMatchs must be set before Do runs.
                parser.ParserMatchs = (List<ParserMatch>)serializer.Deserialize(item.CreateReader());
                parser.Do();
            }

            // Relies on each SenderSetting field X having an ExpressMessage property named
            // SenderX. Only fields the message left null or empty take the saved value, so a
            // parsed SenderName survives while a missing SenderCity is filled from settings.
            foreach (FieldInfo field in typeof(SenderSetting).GetFields())
            {
                if (string.IsNullOrEmpty((string)form["Sender" + field.Name]))
                {
                    form["Sender" + field.Name] = field.GetValue(UserSetting.Sender);
                }
            }
            return form;
        }

        /// <summary>
        /// 快递单的全部列：字段名，标题
        /// </summary>
        internal static List<KeyValuePair<string, string>> Columns()
        {
            List<KeyValuePair<string, string>> columns = new List<KeyValuePair<string, string>>();
            // The indexer shows up here as a property too, but it has no DisplayName, so only
            // captioned fields become columns.
            foreach (PropertyInfo property in typeof(ExpressMessage).GetProperties())
            {
                DisplayNameAttribute caption = (DisplayNameAttribute)Attribute.GetCustomAttribute(property, typeof(DisplayNameAttribute));
                if (caption != null)
                {
                    columns.Add(new KeyValuePair<string, string>(property.Name, caption.DisplayName));
                }
            }
            return columns;
        }

        /// <summary>
        /// 设置窗口，左侧列出快递单的全部列
        /// </summary>
        internal static DlgWSSetting CreateSettingDialog()
        {
            DlgWSSetting dlg = new DlgWSSetting();
            dlg.SourceColumns = Columns();
            return dlg;
        }
    }
}
