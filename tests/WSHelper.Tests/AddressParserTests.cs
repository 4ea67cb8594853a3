/*
 * Tests AddressParser alone: a single street match runs after the region has been found. Each case
 * checks the province, city, county, street and what remains in Content.
 */
using System.Collections.Generic;
using Evmenia.DranoNo.Windows.Entities;
using WSHelper.Entities;
using WSHelper.Parser;
using Xunit;

// The tests share UserSetting and its file, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WSHelper.Tests
{
    public class AddressParserTests
    {
        /// <summary>
        /// The cases cover full names, a city short name with the province inferred, a
        /// municipality, county short forms resolving to full autonomous-county names, and a city
        /// without counties, where the town stays null.
        /// </summary>
        [Theory]
        [InlineData("浙江省杭州市西湖区文三路100号", "浙江省", "杭州市", "西湖区", "文三路100号", "浙江省")]
        [InlineData("杭州文二路5号", "浙江省", "杭州市", null, "文二路5号", "")]
        [InlineData("北京朝阳区建国路88号", "北京市", "北京市", "朝阳区", "建国路88号", "北京")]
        [InlineData("湖北省宜昌市长阳县龙舟坪镇8号", "湖北省", "宜昌市", "长阳土家族自治县", "龙舟坪镇8号", "湖北省")]
        [InlineData("辽宁省朝阳市喀左县大城子街道2号", "辽宁省", "朝阳市", "喀喇沁左翼蒙古族自治县", "大城子街道2号", "辽宁省")]
        [InlineData("新疆喀什地区塔县红旗拉甫路3号", "新疆维吾尔自治区", "喀什地区", "塔什库尔干塔吉克自治县", "红旗拉甫路3号", "新疆")]
        [InlineData("湖北省仙桃市干河街道1号", "湖北省", "仙桃市", null, "干河街道1号", "湖北省")]
        public void FindsRegionAndStreet(string content, string province, string city, string town, string address, string left)
        {
            AddressParser parser = new AddressParser(new ExpressMessage(), content);
            ParserMatch street = new ParserMatch();
            // \G anchors at where the region ended, skips spaces and commas, then captures up to
            // the next whitespace or punctuation as the street.
            street.Regex = @"\G[\s,，]*([^\s。，；,;]+)";
            street.Groups.Add(new ParserMatchGroup { GroupIndex = 1, FieldName = "ReceiverAddress", NotNull = true });
            parser.ParserMatchs = new List<ParserMatch> { street };

            parser.Do();

            Assert.Equal(province, parser.Form.ReceiverProvince);
            Assert.Equal(city, parser.Form.ReceiverCity);
            Assert.Equal(town, parser.Form.ReceiverTown);
            Assert.Equal(address, parser.Form.ReceiverAddress);
            Assert.Equal(left, parser.Content);
        }
    }
}
