/*
 * Finds the first phone-like number in Content and stores it as ReceiverMobile. If a receiver name
 * is already set, it only cuts the number out. Otherwise it puts the number into the configured
 * patterns to pick out the remaining receiver fields. Those patterns fill empty fields, cut their
 * text unless a required capture is empty, and stop at the first full success.
 */
using System;
using System.Text.RegularExpressions;
using WSHelper.Entities;

namespace WSHelper.Parser
{
    /// <summary>
    /// 收件人移动电话匹配器
    /// 注意：在手机号位于收件人之后时
    /// </summary>
    class ReceiverLastParser : BaseParser
    {
        public ReceiverLastParser(BaseParser parser)
        {
            this.Form = parser.Form;
            this.Content = parser.Content;
        }

        public ReceiverLastParser(Evmenia.DranoNo.Windows.Entities.ExpressMessage form, string content)
        {
            Form = form;
            Content = content;
        }

        /// <summary>
        /// 开始解析
        /// </summary>
        public override void Do()
        {
            // 先匹配移动电话
            Regex regex = new Regex(@"[01]?[\d-]{7,14}");
            // The expression takes an optional leading 0 or 1, then 7 to 14 digits or hyphens. For
            // example, an 11-digit run starting with 1 gives the 1 to the first part and the other
            // 10 digits to the second.
            Match match = regex.Match(Content);
            // When Content has no such run, no field is set and Content is left unchanged.
            if (match.Success)
            {
                // This replaces any value ReceiverMobile already had.
                Form.ReceiverMobile = match.Groups[0].Value.Trim();

                // 如果收件人、移动电话不为空
                if (!string.IsNullOrEmpty(Form.ReceiverName) && !string.IsNullOrEmpty(Form.ReceiverMobile))
                {
                    // ReceiverMobile cannot be empty here, because every match is at least 7
                    // characters long, so only the name decides this branch.
                    Content = Content.Remove(match.Index, match.Groups[0].Value.Length);
                }
                else
                {
                    // 枚举正则表达式
                    foreach (ParserMatch item_pm in this.ParserMatchs)
                    {
                        // The {Mobile} placeholder gets the number unescaped; its digits and
                        // hyphens match themselves outside a character class.
                        regex = new Regex(item_pm.Regex.Replace("{Mobile}", Form.ReceiverMobile));
                        match = regex.Match(Content);
                        if (match.Success)
                        {
                            /// 获取匹配组
                            foreach (ParserMatchGroup pmg in item_pm.Groups)
                            {
                                if (pmg.GroupIndex < 0) continue;

                                string groupValue = match.Groups[pmg.GroupIndex].Value.Trim();

                                // A capture only fills a field that is still empty.
                                if (!string.IsNullOrEmpty(groupValue) && string.IsNullOrEmpty((string)Form[pmg.FieldName]))
                                {
                                    Form[pmg.FieldName] = groupValue;
                                }
                            }

                            // patternSuccess fails if any group is Multiple or any NotNull field
                            // is empty. alwaysRemove fails only for a NotNull group with a capture
                            // index whose field is still empty.
                            bool patternSuccess = true;
                            bool alwaysRemove = true;
                            foreach (ParserMatchGroup item_pmg in item_pm.Groups)
                            {
                                // 判断本条匹配
                                if (item_pmg.Multiple) // 支持多个匹配项目
                                {
                                    patternSuccess = false;
                                }
                                else if (item_pmg.NotNull && // 不允许为空
                                    (Form[item_pmg.FieldName] == null || string.IsNullOrEmpty(Form[item_pmg.FieldName].ToString())))
                                {
                                    patternSuccess = false;
                                }

                                if (item_pmg.GroupIndex >= 0 && // 存在组匹配
                                    item_pmg.NotNull && // 不允许为空
                                    (Form[item_pmg.FieldName] == null || string.IsNullOrEmpty(Form[item_pmg.FieldName].ToString())))
                                {
                                    alwaysRemove = false;
                                }
                            }

                            if (alwaysRemove)
                            {
                                // The matched span is cut even without full success, so the next
                                // pattern cannot match the same text again.
                                Content = Content.Remove(match.Index, match.Groups[0].Value.Length);
                            }

                            /// 解析成功则结束循环
                            if (patternSuccess)
                            {
                                // Only a full success stops the remaining patterns.
                                break;
                            }
                        }
                    }
                }


            }
        }

        /// <summary>
        /// Returns true for any name of one or more characters; a null name throws.
        /// </summary>
        private bool IsValidName(string name)
        {
            if (name.Length > 0)
            {
                return true;
            }

            return false;
        }
    }
}
