/*
 * For each keyword from the user settings, tries every configured pattern with {Keyword} filled
 * in. Captures fill empty Form fields, or are appended for Multiple groups, and matched text is
 * cut from Content. A fully successful pattern ends the pattern loop for that keyword only; the
 * next keyword is still tried on the shortened text.
 */
using System;
using System.Text.RegularExpressions;

namespace WSHelper.Parser
{
    /// <summary>
    /// 商品匹配器
    /// </summary>
    class WareParser : BaseParser
    {
        /// <summary>
        /// 产品匹配关键词
        /// </summary>
        public static string[] Keywords =
            Helper.UserSetting.WareKeywords.Split(',');

        public WareParser(BaseParser parser)
        {
            this.Form = parser.Form;
            this.Content = parser.Content;
        }

        public WareParser(Evmenia.DranoNo.Windows.Entities.ExpressMessage form, string content)
        {
            Form = form;
            Content = content;
        }

        /// <summary>
        /// 开始解析
        /// </summary>
        public override void Do()
        {
            // 先匹配关键词
            foreach (String item_key in Keywords)
            {
                // Keywords form the outer loop, so every pattern is tried for one keyword before
                // the next keyword starts. An empty entry from the comma split, as in "a,,b", puts
                // nothing in place of the placeholder.
                foreach (Entities.ParserMatch item_pm in this.ParserMatchs)
                {
                    // The keyword is escaped, so characters like . or ( in a keyword match
                    // themselves.
                    Regex regex = new Regex(item_pm.Regex.Replace("{Keyword}", Regex.Escape(item_key)));
                    // Each attempt searches the whole current Content, which shrinks as matches
                    // are cut.
                    Match match = regex.Match(Content);
                    if (match.Success)
                    {
                        /// 获取匹配组
                        foreach (Entities.ParserMatchGroup pmg in item_pm.Groups)
                        {
                            if (pmg.GroupIndex < 0) continue;

                            string groupValue = match.Groups[pmg.GroupIndex].Value.Trim();
                            
                            // 字符串型
                            if (!string.IsNullOrEmpty(groupValue) && (string.IsNullOrEmpty((string)Form[pmg.FieldName]) || pmg.Multiple))
                            {
                                // Multiple groups append with the full-width ；; for example, "A"
                                // and a new capture "B" give "A；B", and a null field becomes "B".
                                if (pmg.Multiple)
                                {
                                    if (Form[pmg.FieldName] != null && ((string)Form[pmg.FieldName]).Length > 0)
                                    {
                                        Form[pmg.FieldName] += "；";
                                    }
                                    Form[pmg.FieldName] += groupValue;
                                }
                                else
                                {
                                    Form[pmg.FieldName] = groupValue;
                                }
                            }
                        }

                        // patternSuccess fails on any Multiple group or any empty NotNull field.
                        // alwaysRemove fails only for a NotNull group with a capture index whose
                        // field is still empty.
                        bool patternSuccess = true;
                        bool alwaysRemove = true;
                        foreach (Entities.ParserMatchGroup item_pmg in item_pm.Groups)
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
                            // Cutting the match stops a later keyword or pattern from capturing
                            // the same text.
                            Content = Content.Remove(match.Index, match.Groups[0].Value.Length);
                        }

                        /// 解析成功则结束循环
                        if (patternSuccess)
                        {
                            // This break leaves only the pattern loop; the outer loop moves on to
                            // the next keyword.
                            break;
                        }
                    }
                }
            }
        }
    }
}
