/*
 * Keeps program-wide settings in static fields. They are loaded from an XML file beside the
 * executable when the class is first touched, and Save writes them back. Load resets every field
 * to its default before reading, so a missing file leaves the defaults in place. Save writes one
 * element per public field of SenderSetting, and Load reads them back by the same field names.
 * Reflection keeps the two in step, so a field added to SenderSetting is saved and loaded without
 * further changes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace WSHelper.Helper
{
    /// <summary>
    /// 用户设置，保存在程序目录的UserSetting.xml
    /// </summary>
    public static class UserSetting
    {
        public static readonly string FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UserSetting.xml");

        /// <summary>
        /// 货品关键字，以逗号分隔
        /// </summary>
        public static string WareKeywords;

        /// <summary>
        /// 输出列，以逗号分隔
        /// </summary>
        public static string ShowColumns;

        /// <summary>
        /// 默认寄件人
        /// </summary>
        public static SenderSetting Sender;

        /// <summary>
        /// Runs Load before any member is first used, so Sender is never null when callers reach
        /// it.
        /// </summary>
        static UserSetting()
        {
            Load();
        }

        /// <summary>
        /// 读取设置，无设置文件时取默认值
        /// </summary>
        public static void Load()
        {
            // Defaults are assigned before the file check so that calling Load again after the
            // file is deleted restores them instead of keeping the previous values.
            WareKeywords = "红枣,枸杞,核桃";
            ShowColumns = "ReceiverName,ReceiverMobile,ReceiverProvince,ReceiverCity,ReceiverTown,ReceiverAddress,WareName";
            Sender = new SenderSetting();
            if (!File.Exists(FileName))
            {
                return;
            }

            XElement root = XElement.Load(FileName);
            WareKeywords = (string)root.Element("WareKeywords");
            ShowColumns = (string)root.Element("ShowColumns");
            foreach (FieldInfo field in typeof(SenderSetting).GetFields())
            {
                // Each field is read from the Sender child of the same name; a missing child
                // becomes "" through ??, so the fields stay non-null like their initializers.
                field.SetValue(Sender, (string)root.Element("Sender").Element(field.Name) ?? "");
            }
        }

        /// <summary>
        /// 保存设置
        /// </summary>
        public static void Save()
        {
            XElement sender = new XElement("Sender");
            foreach (FieldInfo field in typeof(SenderSetting).GetFields())
            {
                sender.Add(new XElement(field.Name, field.GetValue(Sender)));
            }
            // The whole file is rewritten each time, so any element not built here is dropped.
            new XElement("UserSetting",
                new XElement("WareKeywords", WareKeywords),
                new XElement("ShowColumns", ShowColumns),
                sender).Save(FileName);
        }
    }

    /// <summary>
    /// 寄件人资料
    /// </summary>
    public class SenderSetting
    {
        /// <summary>
        /// Empty-string defaults let Program.Parse tell an unset sender field apart only by
        /// IsNullOrEmpty, and let Save write empty elements rather than nothing.
        /// </summary>
        public string Company = "";
        public string Province = "";
        public string City = "";
        public string Town = "";
        public string Address = "";
        public string Name = "";
        public string PostCode = "";
        public string Mobile = "";
        public string Tel = "";
    }
}
