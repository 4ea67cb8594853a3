/*
 * Runs each configured pattern over the whole Content in order and writes non-empty captures into
 * Form fields that are still empty. It cuts the matched text out of Content unless a required
 * captured field is still empty. It stops at the first pattern with no Multiple group and no empty
 * NotNull field; otherwise later patterns see the shortened text.
 */
using System.Text.RegularExpressions;
using WSHelper.Entities;

namespace WSHelper.Parser
{
    /// <summary>
    /// 寄件人地址匹配器
    /// </summary>
    class SenderParser : BaseParser
    {
        public SenderParser(BaseParser parser)
        {
            this.Form = parser.Form;
            this.Content = parser.Content;
        }

        public SenderParser(Evmenia.DranoNo.Windows.Entities.ExpressMessage form, string content)
        {
            Form = form;
            Content = content;
        }

        /// <summary>
        /// 开始解析
        /// </summary>
        public override void Do()
        {
            // 枚举正则表达式
            foreach (ParserMatch item_cm in ParserMatchs)
            {
                Regex regex = new Regex(item_cm.Regex);
                Match match = regex.Match(Content);
                if (match.Success)
                {
                    /// 获取匹配组
                    foreach (ParserMatchGroup item_cmg in item_cm.Groups)
                    {
                        if (item_cmg.GroupIndex < 0) continue;

                        // 此处该值赋值
                        string groupValue = match.Groups[item_cmg.GroupIndex].Value.Trim();
                        // A value already in a field always wins over a later capture.
                        if (!string.IsNullOrEmpty(groupValue) && string.IsNullOrEmpty((string)Form[item_cmg.FieldName]))
                        {
                            Form[item_cmg.FieldName] = groupValue;
                        }
                    }

                    // The two flags differ: a NotNull field with no capture index (GroupIndex
                    // below 0) can block success but never blocks removal.
                    bool _success = true;
                    bool _removeAlways = true;

                    foreach (ParserMatchGroup item_cmg in item_cm.Groups)
                    {
                        // 判断本条匹配
                        if (item_cmg.Multiple) // 支持多个匹配项目
                        {
                            _success = false;
                        }
                        else if (item_cmg.NotNull && // 不允许为空
                            (Form[item_cmg.FieldName] == null || string.IsNullOrEmpty(Form[item_cmg.FieldName].ToString())))
                        {
                            _success = false;
                        }

                        if (item_cmg.GroupIndex >= 0 && // 存在组匹配
                            item_cmg.NotNull && // 不允许为空
                            (Form[item_cmg.FieldName] == null || string.IsNullOrEmpty(Form[item_cmg.FieldName].ToString())))
                        {
                            _removeAlways = false;
                        }
                    }

                    if (_removeAlways)
                    {
                        // For example, a 6-character match at index 3 removes indexes 3 to 8
                        // before the next pattern runs.
                        Content = Content.Remove(match.Index, match.Groups[0].Value.Length);
                    }

                    /// 解析成功则结束循环
                    if (_success)
                    {
                        // Without full success the next pattern is tried.
                        break;
                    }
                }
            }
        }
    }
}
