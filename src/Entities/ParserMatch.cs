using System.Collections.Generic;
using System.Xml.Serialization;

namespace WSHelper.Entities
{
    /// <summary>
    /// 匹配表达式
    /// </summary>
    public class ParserMatch
    {
        /// <summary>
        /// 正则表达式
        /// </summary>
        [XmlAttribute]
        public string Regex;

        /// <summary>
        /// 匹配组
        /// </summary>
        [XmlElement("Group")]
        public List<ParserMatchGroup> Groups = new List<ParserMatchGroup>();
    }

    /// <summary>
    /// 匹配组
    /// </summary>
    public class ParserMatchGroup
    {
        /// <summary>
        /// 组索引，小于0时不赋值
        /// </summary>
        [XmlAttribute]
        public int GroupIndex;

        /// <summary>
        /// 赋值的字段名
        /// </summary>
        [XmlAttribute]
        public string FieldName;

        /// <summary>
        /// 不允许为空
        /// </summary>
        [XmlAttribute]
        public bool NotNull;

        /// <summary>
        /// 支持多个匹配项目
        /// </summary>
        [XmlAttribute]
        public bool Multiple;
    }
}
