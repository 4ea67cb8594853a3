/*
 * Reads the area list from Areas.txt beside the executable and gives cities and counties their
 * match keys. Match1 holds the full name, Match2 a city's name without its suffix, and Match3 a
 * county's name without its last character. Areas of any other Type get no match keys. GetParent
 * and GetChildrens walk the tree through Id and ParentId by linear search over the built list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WSHelper.Entities;

namespace WSHelper.Parser
{
    /// <summary>
    /// 地址库
    /// </summary>
    static class BuildAreasMap
    {
        /// <summary>
        /// 市的后缀
        /// </summary>
        public static string[] CitySuffixs = { "土家族苗族自治州", "自治州", "地区", "市", "盟" };

        /// <summary>
        /// 自治县的后缀，长的在前；蒙古族自治县、塔吉克自治县另有简称（喀左县、塔县）
        /// </summary>
        public static string[] CountySuffixs =
        {
            "土家族苗族自治县", "苗族土家族自治县", "黎族苗族自治县", "苗族侗族自治县", "土家族自治县",
            "满族自治县", "回族自治县", "苗族自治县", "瑶族自治县", "彝族自治县",
            "侗族自治县", "畲族自治县", "黎族自治县", "壮族自治县", "藏族自治县"
        };

        /// <summary>
        /// 读取地址库，每行：Id,ParentId,Name,Type
        /// </summary>
        /// <returns></returns>
        public static List<AreaPlus> Build()
        {
            List<AreaPlus> areas = new List<AreaPlus>();
            // Every line must hold Id,ParentId,Name,Type; a blank or malformed line makes
            // int.Parse throw, and a comma inside a name shifts the cells.
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Areas.txt")))
            {
                string[] cells = line.Split(',');
                AreaPlus area = new AreaPlus();
                area.Id = int.Parse(cells[0]);
                area.ParentId = int.Parse(cells[1]);
                area.Name = cells[2];
                area.Type = int.Parse(cells[3]);

                // 市：全称，去掉后缀的简称
                if (area.Type == 3)
                {
                    area.Match1 = area.Name;
                    // The first suffix that matches wins, so longer suffixes must come before
                    // shorter ones that end them; for example, 喀什地区 matches 地区 and gets Match2 喀什,
                    // and 宜昌市 gets 宜昌.
                    foreach (string suffix in CitySuffixs)
                    {
                        if (area.Name.EndsWith(suffix))
                        {
                            // A short name is kept only if at least two characters remain;
                            // otherwise Match2 stays null, and the break still stops the search.
                            if (area.Name.Length - suffix.Length >= 2)
                            {
                                area.Match2 = area.Name.Substring(0, area.Name.Length - suffix.Length);
                            }
                            break;
                        }
                    }
                }
                // 区县：全称，去掉最后一字的简称
                else if (area.Type == 4)
                {
                    area.Match1 = area.Name;
                    // For example, 西湖区 gets Match3 西湖, while a two-character county keeps Match3
                    // null because one character would be too loose a match.
                    if (area.Name.Length > 2)
                    {
                        area.Match3 = area.Name.Substring(0, area.Name.Length - 1);
                    }
                }
                areas.Add(area);
            }
            return areas;
        }

        /// <summary>
        /// 上级区域
        /// </summary>
        public static AreaPlus GetParent(List<AreaPlus> areas, int parentId)
        {
            // Returns the first area with that Id, or null when none has it, as for a top-level
            // area.
            return areas.Find(area => area.Id == parentId);
        }

        /// <summary>
        /// 下级区域
        /// </summary>
        public static List<AreaPlus> GetChildrens(List<AreaPlus> areas, int id)
        {
            // Returns an empty list when no area has this parent.
            return areas.FindAll(area => area.ParentId == id);
        }
    }
}
