/*
 * Finds the receiver's province, city, town and street address in Content and writes them onto
 * Form. Do tries each area's level-1 expression over the whole area list, then level 2, then level
 * 3, and stops at the first area that matches. It records where the match starts in StartPosition
 * and passes the end of the match on. A city-level hit goes to ParseTown, which looks for a child
 * area and then calls ParseAddress, or falls back to taking the next text run as the address. A
 * town-level hit goes straight to ParseAddress. On success the span from StartPosition to
 * EndPosition is cut out of Content, so later parsers see the shorter text.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using WSHelper.Entities;

namespace WSHelper.Parser
{
    /// <summary>
    /// 收件地址匹配器
    /// </summary>
    class AddressParser : BaseParser
    {
        /// <summary>
        /// Area tree shared by every instance; it is built only while still null, so once built it
        /// is reused for the rest of the process.
        /// </summary>
        private static List<AreaPlus> AreaMap = null;

        /// <summary>
        /// Index in Content where the matched area text begins; ParseTown and ParseAddress remove
        /// text starting here, so Do must set it before calling either.
        /// </summary>
        public int StartPosition;

        /// <summary>
        /// Index just past the last consumed character; it is set only when an address or a pattern
        /// is actually matched.
        /// </summary>
        public int EndPosition;

        public AddressParser(BaseParser parser)
        {
            this.Form = parser.Form;
            this.Content = parser.Content;

            // Both constructors fill the shared map, so Do can run on an instance made either way.
            this.InitAreaMap();
        }

        public AddressParser(Evmenia.DranoNo.Windows.Entities.ExpressMessage form, string content)
        {
            Form = form;
            Content = content;

            this.InitAreaMap();
        }

        private void InitAreaMap()
        {
            // 首次匹配，需要创建地址库
            if (AddressParser.AreaMap == null)
            {
                AddressParser.AreaMap = BuildAreasMap.Build();
            }
        }

        /// <summary>
        /// 开始解析
        /// </summary>
        public override void Do()
        {
            // Set by the first area expression that matches; it ends both the area loop and the
            // level loop, so level comes first and list order second.
            bool success = false;

            // 地址正则匹配，当某条匹配返回成功时结束
            for (int step = 1; step <= 3 && !success; step++)
            {
                foreach (AreaPlus area in AreaMap)
                {
                    // 取当前等级的正则表达式
                    string regexString;
                    // Every area's level-1 expression is tried before any level-2 one; an area
                    // with an empty expression for the current level is skipped.
                    switch (step)
                    {
                        case 1: regexString = area.Match1; break;
                        case 2: regexString = area.Match2; break;
                        case 3: regexString = area.Match3; break;
                        default: regexString = null; break;
                    }

                    // 无该等级匹配符，则返回
                    if (string.IsNullOrEmpty(regexString))
                    {
                        continue;
                    }

                    // 这里的正则不用多行模式
                    Regex regex = new Regex(regexString);
                    // The match runs over the whole Content, so the area text can sit anywhere in
                    // it, not only at the start.
                    Match match = regex.Match(Content);
                    // 能够匹配到地区
                    if (match.Success)
                    {
                        // 获取上级区域
                        AreaPlus parent = BuildAreasMap.GetParent(AreaMap, area.ParentId);

                        // 区县不匹配，或者匹配到的是“市”
                        if (area.Type == 3 || parent.Type == 2)
                        {
                            // 直接返回市县
                            Form.ReceiverCity = area.Name;
                            Form.ReceiverProvince = parent.Name;

                            // 查找更具体的地址
                            // 设置开始索引
                            this.StartPosition = match.Index;
                            // The town search starts right after the matched text; for example, a
                            // match at index 5 with length 3 makes ParseTown look from index 8.
                            this.ParseTown(area, this.StartPosition + match.Groups[0].Length);
                        }
                        // 匹配到的是乡镇，则同时返回市县
                        else if (area.Type == 4)
                        {
                            Form.ReceiverTown = area.Name;
                            Form.ReceiverCity = parent.Name;
                            // A town-level hit fills all three levels by walking up twice: the
                            // parent is the city and the grandparent is the province.
                            Form.ReceiverProvince = BuildAreasMap.GetParent(AreaMap, parent.ParentId).Name;

                            // 查找更具体的地址
                            // 设置索引
                            this.StartPosition = match.Index;
                            this.ParseAddress(this.StartPosition + match.Groups[0].Length);
                        }

                        // Any successful match ends the search, including one whose type fits
                        // neither branch above; in that case no field is written.
                        success = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 解析乡镇
        /// </summary>
        /// <param name="city"></param>
        private void ParseTown(AreaPlus city, int cityEndPosition)
        {
            // Only direct children of the matched city are tried, in list order. The first one
            // whose name occurs at or after cityEndPosition wins, even if another child appears
            // earlier in the text.
            List<AreaPlus> towns = BuildAreasMap.GetChildrens(AreaMap, city.Id);
            bool townFound = false;
            foreach (AreaPlus town in towns)
            {
                int townIndex = Content.IndexOf(town.Name, cityEndPosition);
                if (townIndex >= 0)
                {
                    Form.ReceiverTown = town.Name;
                    townFound = true;

                    // 索引定位到乡镇之后
                    this.ParseAddress(townIndex + town.Name.Length);
                    break;
                }

                // 如果是自治县
                if (town.Name.EndsWith("自治县"))
                {
                    string townName = town.Name;
                    // 判断特殊情况1：喀喇沁左翼蒙古族自治"县"
                    if (town.Name.Equals("喀喇沁左翼蒙古族自治县"))
                    {
                        townName = "喀左县";
                    }
                    // 判断特殊情况2：塔什库尔干塔吉克自治"县"
                    else if (town.Name.Equals("塔什库尔干塔吉克自治县"))
                    {
                        townName = "塔县";
                    }

                    // Removing item.Length - 1 characters from where the suffix starts keeps only
                    // the suffix's last character. For example, a 10-character name with a
                    // 3-character suffix loses indexes 7 and 8 and keeps 8 characters. The first
                    // matching suffix wins and replaces any special-case short name set above.
                    string[] symbols = BuildAreasMap.CountySuffixs;
                    // 判断通用格式：自治县，如：守望市守望县自治县
                    foreach (string item in symbols)
                    {
                        if (town.Name.EndsWith(item))
                        {
                            townName = town.Name.Remove(town.Name.Length - item.Length, item.Length - 1);
                            break;
                        }
                    }


                    // 判断规则完毕，尝试匹配关键词
                    townIndex = Content.IndexOf(townName, cityEndPosition);
                    // The short form is what gets searched, but the full name is what gets stored,
                    // and the address search starts after the short form.
                    if (townIndex >= 0)
                    {
                        Form.ReceiverTown = town.Name;
                        townFound = true;

                        // 索引定位到乡镇之后
                        this.ParseAddress(townIndex + townName.Length);
                        break;
                    }
                }

            }

            // 没有匹配乡镇，则储存地址
            if (!townFound)
            {
                // With no town found, the city text is cut out and the position resets to
                // StartPosition, because everything after the cut has shifted left by the city's
                // length.
                Content = Content.Remove(StartPosition, cityEndPosition - StartPosition);
                cityEndPosition = StartPosition;
                // At most one suffix is stripped: the first in CitySuffixs that begins exactly at
                // the cut point.
                string[] symbols = BuildAreasMap.CitySuffixs;
                foreach (string item in symbols)
                {
                    if (Content.IndexOf(item, cityEndPosition) == cityEndPosition)
                    {
                        Content = Content.Remove(cityEndPosition, item.Length);
                        break;
                    }
                }

                // 匹配收货地址...
                Regex regex = new Regex(@"\s*([^\s。，；,;]+)");
                // Takes the first run of characters that are neither whitespace nor one of 。，；,;
                // as the address, skipping leading whitespace. For example, " Abc Rd 5" gives
                // "Abc".
                Match match = regex.Match(Content, cityEndPosition);
                if (match.Success)
                {
                    Form.ReceiverAddress = match.Groups[1].Value.Trim();
                    this.EndPosition = match.Index + match.Groups[0].Length;
                    // StartPosition now marks where the city began, so the suffix and the address
                    // run are removed together.
                    Content = Content.Remove(StartPosition, EndPosition - StartPosition);
                }
            }
        }

        /// <summary>
        /// 解析顶层的地址
        /// </summary>
        /// <param name="townEndPosition"></param>
        private void ParseAddress(int townEndPosition)
        {
            // 枚举正则表达式
            foreach (ParserMatch item_cm in ParserMatchs)
            {
                // Each configured pattern is searched from townEndPosition onward. ParserMatchs
                // must be assigned before Do, because enumerating a null list throws.
                Regex regex = new Regex(item_cm.Regex);
                Match match = regex.Match(Content, townEndPosition);
                if (match.Success)
                {
                    /// 获取匹配组
                    foreach (ParserMatchGroup item_cmg in item_cm.Groups)
                    {
                        if (item_cmg.GroupIndex < 0) continue;

                        // 此处该值赋值
                        string groupValue = match.Groups[item_cmg.GroupIndex].Value.Trim();
                        // A capture fills a field only while that field is empty, so values set
                        // earlier, including the area fields, are kept.
                        if (!string.IsNullOrEmpty(groupValue) && string.IsNullOrEmpty((string)Form[item_cmg.FieldName]))
                        {
                            Form[item_cmg.FieldName] = groupValue;
                        }
                    }

                    // A pattern counts as done only if none of its groups is Multiple and every
                    // NotNull field now has a value. Otherwise the next pattern is tried and
                    // nothing is removed.
                    bool _success = true;
                    foreach (ParserMatchGroup item_cmg in item_cm.Groups)
                    {
                        // 判断本条匹配
                        if (item_cmg.Multiple ||
                            (item_cmg.NotNull && // 不允许为空
                            (Form[item_cmg.FieldName] == null || string.IsNullOrEmpty(Form[item_cmg.FieldName].ToString()))))
                        {
                            _success = false;
                        }
                    }

                    /// 解析成功则结束循环
                    if (_success)
                    {
                        this.EndPosition = match.Index + match.Groups[0].Length;
                        // Removal runs from StartPosition, not from the match start, so the area
                        // text, the town and the street all leave Content as one span.
                        Content = Content.Remove(StartPosition, EndPosition - StartPosition);
                        break;
                    }
                }
            }
        }
    }
}
