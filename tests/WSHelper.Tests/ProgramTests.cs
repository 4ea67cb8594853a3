/*
 * Runs the whole parsing path through Main and Parse, using the Parsers.xml and settings file
 * found beside the test binary. Tests that change UserSetting restore it with Load afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Evmenia.DranoNo.Windows.Entities;
using WSHelper.Entities;
using WSHelper.Helper;
using Xunit;

namespace WSHelper.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void StartPrintsTheShownColumnsOfTheParsedMessage()
        {
            StringWriter output = new StringWriter();
            // The original streams are restored in finally so that a failure does not leave the
            // console redirected for later tests.
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            Console.SetIn(new StringReader("收件人：张三 13812345678 浙江省杭州市西湖区文三路100号 红枣2斤 枸杞1斤 备注：不要发顺丰"));
            Console.SetOut(output);
            try
            {
                Program.Main(new string[0]);
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
            }

            // The line order and set follow the default ShowColumns, so this expects no saved
            // settings file. The wares match the default keywords and are joined with ；, and the
            // remark is absent because Remark is not a shown column.
            Assert.Equal(new[] { "收件人：张三", "收件人手机：13812345678", "收件省份：浙江省", "收件城市：杭州市",
                "收件区县：西湖区", "收件地址：文三路100号", "货品：红枣2斤；枸杞1斤" },
                output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void SenderComesFromTheMessage()
        {
            // The sender's name and mobile must come from the text after 寄件人, not from the saved
            // sender.
            ExpressMessage form = Program.Parse("寄件人：赵六 13600003333 收件人：孙七 13500004444 湖北省仙桃市干河街道1号");

            Assert.Equal("赵六", form.SenderName);
            Assert.Equal("13600003333", form.SenderMobile);
            Assert.Equal("孙七", form.ReceiverName);
            Assert.Equal("13500004444", form.ReceiverMobile);
        }

        [Fact]
        public void SavedSenderFillsOnlyWhatTheMessageLeavesEmpty()
        {
            // These mutate the shared static Sender; Load in finally puts back the file or default
            // values.
            UserSetting.Sender.Name = "王五";
            UserSetting.Sender.Mobile = "13700002222";
            UserSetting.Sender.City = "宜昌市";
            try
            {
                ExpressMessage form = Program.Parse("寄件人：赵六 13600003333 李四 13900001111");

                Assert.Equal("赵六", form.SenderName);
                Assert.Equal("13600003333", form.SenderMobile);
                // The message names no city, so the saved city fills SenderCity.
                Assert.Equal("宜昌市", form.SenderCity);
            }
            finally
            {
                UserSetting.Load();
            }
        }

        [Fact]
        public void RemarksAreJoined()
        {
            // Text after 备注 and after 留言 both land in Remark, joined with ；.
            Assert.Equal("不要发顺丰；周末送", Program.Parse("李四 13900001111 备注：不要发顺丰 留言：周末送").Remark);
        }

        [Fact]
        public void OtherVersionSenderParserJoinsMultipleValues()
        {
            ExpressMessage form = new ExpressMessage();
            // Drives SenderParser directly with two Multiple matches that both write Remark,
            // expecting the second to be appended rather than to overwrite the first.
            Helper.ExpressMessageParser.SenderParser parser = new Helper.ExpressMessageParser.SenderParser(form, "备注：不要发顺丰 留言：周末送");
            parser.ParserMatchs = new List<ParserMatch>
            {
                new ParserMatch { Regex = "备注：(\\S+)", Groups = { new ParserMatchGroup { GroupIndex = 1, FieldName = "Remark", Multiple = true } } },
                new ParserMatch { Regex = "留言：(\\S+)", Groups = { new ParserMatchGroup { GroupIndex = 1, FieldName = "Remark", Multiple = true } } }
            };
            parser.Do();

            Assert.Equal("不要发顺丰；周末送", form.Remark);
        }

        [Fact]
        public void AddressAndTheNameNextToTheMobile()
        {
            // Fields are separated by full-width commas here instead of spaces.
            ExpressMessage form = Program.Parse("李四，13900001111，湖北省宜昌市长阳县龙舟坪镇津洋口路8号");

            Assert.Equal("李四", form.ReceiverName);
            Assert.Equal("13900001111", form.ReceiverMobile);
            Assert.Equal("湖北省", form.ReceiverProvince);
            Assert.Equal("宜昌市", form.ReceiverCity);
            Assert.Equal("长阳土家族自治县", form.ReceiverTown);
            Assert.Equal("龙舟坪镇津洋口路8号", form.ReceiverAddress);
        }

        [Fact]
        public void NoMobileLeavesNameAndMobileEmpty()
        {
            ExpressMessage form = Program.Parse("王五 浙江省杭州市西湖区文三路100号");

            // Without a mobile, the name is not taken either, and both stay null rather than "".
            Assert.Null(form.ReceiverName);
            Assert.Null(form.ReceiverMobile);
        }
    }
}
