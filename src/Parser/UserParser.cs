/*
 * Runs each configured pattern over Content in order and copies captures into Form. Multiple
 * groups append every capture; other groups fill only empty fields. Matched text is cut from
 * Content unless a required captured field is still empty. A pattern that has a Multiple group
 * never counts as a success, so such patterns let every later pattern run too.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Evmenia.DranoNo.Windows.Entities;

namespace WSHelper.Parser
{
    /// <summary>
    /// 匹配器
    /// </summary>
    class UserParser : BaseParser
    {
        public UserParser(BaseParser parser)
        {
            this.Form = parser.Form;
            this.Content = parser.Content;
        }

        public UserParser(Evmenia.DranoNo.Windows.Entities.ExpressMessage form, string content)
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
            foreach (Entities.ParserMatch item_cm in this.ParserMatchs)
            {
                Regex regex = new Regex(item_cm.Regex);
                Match match = regex.Match(Content);
                if (match.Success)
                {
                    /// 获取匹配组
                    foreach (Entities.ParserMatchGroup item_cmg in item_cm.Groups)
                    {
                        if (item_cmg.GroupIndex < 0) continue;

                        // 此处该值赋值
                        string groupValue = match.Groups[item_cmg.GroupIndex].Value.Trim();

                        // 字符串型
                        if (!string.IsNullOrEmpty(groupValue) && (string.IsNullOrEmpty((string)Form[item_cmg.FieldName]) || item_cmg.Multiple))
                        {
                            
                            // A Multiple field collects every capture, joined by the full-width ；.
                            // For example, "A" plus a new capture "B" gives "A；B", while a null or
                            // empty field simply becomes "B".
                            if (item_cmg.Multiple)
                            {
                                if (Form[item_cmg.FieldName] != null && ((string)Form[item_cmg.FieldName]).Length > 0)
                                {
                                    Form[item_cmg.FieldName] += "；";
                                }
                                Form[item_cmg.FieldName] += groupValue;
                            }
                            else
                            {
                                // A non-Multiple field reaches here only while it is empty.
                                Form[item_cmg.FieldName] = groupValue;
                            }
                        }
                    }

                    // patternSuccess fails on any Multiple group or any empty NotNull field.
                    // alwaysRemove fails only for a NotNull group with a capture index whose field
                    // is still empty.
                    bool patternSuccess = true;
                    bool alwaysRemove = true;
                    foreach (Entities.ParserMatchGroup item_cmg in item_cm.Groups)
                    {
                        // 判断本条匹配
                        if (item_cmg.Multiple) // 支持多个匹配项目
                        {
                            patternSuccess = false;
                        }
                        else if (item_cmg.NotNull && // 不允许为空
                            (Form[item_cmg.FieldName] == null || string.IsNullOrEmpty(Form[item_cmg.FieldName].ToString())))
                        {
                            patternSuccess = false;
                        }
                        
                        if (item_cmg.GroupIndex >= 0 && // 存在组匹配
                            item_cmg.NotNull && // 不允许为空
                            (Form[item_cmg.FieldName] == null || string.IsNullOrEmpty(Form[item_cmg.FieldName].ToString())))
                        {
                            alwaysRemove = false;
                        }
                    }

                    if (alwaysRemove)
                    {
                        // Cutting the match keeps later patterns from capturing the same text
                        // again.
                        Content = Content.Remove(match.Index, match.Groups[0].Value.Length);
                    }

                    /// 解析成功则结束循环
                    if (patternSuccess)
                    {
                        // Only a pattern with no Multiple group and no empty NotNull field ends
                        // the loop.
                        break;
                    }
                }
            }
        }
    }
}
