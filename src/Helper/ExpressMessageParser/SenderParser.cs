/*
 * Pulls field values out of the free-text Content by trying each regex in ParserMatchs in order
 * and copying trimmed capture groups into the Form fields they name. If every group of a matching
 * pattern is satisfied, its matched text is cut out of Content and the search stops, so any later
 * processing sees only the leftover text. The constructor that takes another parser reuses that
 * parser's Form object and its current Content, so parsers can run one after another.
 */
using System.Collections.Generic;
using System.Linq;
using WSHelper.Entities;
using WSHelper.Parser;
using System.Text.RegularExpressions;

namespace WSHelper.Helper.ExpressMessageParser
{
    class SenderParser : BaseParser
    {
        public SenderParser(BaseParser parser)
        {
            Form = parser.Form;
            Content = parser.Content;
        }

        public SenderParser(Evmenia.DranoNo.Windows.Entities.ExpressMessage form, string content)
        {
            Form = form;
            Content = content;
        }

        public override void Do()
        {
            foreach (var item in ParserMatchs)
            {
                var reg = new Regex(item.Regex);
                var m = reg.Match(Content);
                if (m.Success)
                {
                    foreach (var pItem in item.Groups)
                    {
                        // Entries with a negative GroupIndex copy nothing, but they still count in
                        // the completeness check below.
                        if (pItem.GroupIndex >= 0)
                        {
                            var text = m.Groups[pItem.GroupIndex].Value.Trim();
                            // Filled fields are never overwritten, so earlier patterns, or values
                            // set before Do, take precedence; a Multiple field appends instead.
                            if (!string.IsNullOrEmpty(text) && (string.IsNullOrEmpty((string)Form[pItem.FieldName]) || pItem.Multiple))
                            {
                                if (pItem.Multiple)
                                {
                                    // Values of a Multiple field are joined with a full-width
                                    // semicolon, so "A" and then "B" gives "A；B".
                                    if (Form[pItem.FieldName] != null && ((string)Form[pItem.FieldName]).Length > 0)
                                    {
                                        Form[pItem.FieldName] += "；";
                                    }

                                    Form[pItem.FieldName] += text;
                                }
                                else
                                {
                                    Form[pItem.FieldName] = text;
                                }
                            }
                        }
                    }

                    // A match is consumed only if no group is Multiple and every NotNull field now
                    // holds text. Otherwise Content is left as it is and the next pattern is
                    // tried.
                    var isAllMatch = true;
                    foreach (var pItem in item.Groups)
                    {
                        if (
                            pItem.Multiple
                            ||
                            (pItem.NotNull
                            && (Form[pItem.FieldName] == null
                            || string.IsNullOrEmpty(Form[pItem.FieldName].ToString())))
                            )
                        {
                            isAllMatch = false;
                        }
                    }

                    if (isAllMatch)
                    {
                        // Only the first match, starting at m.Index, is removed.
                        Content = Content.Remove(m.Index, m.Groups[0].Value.Length);
                        break;
                    }
                }
            }
        }
    }
}
