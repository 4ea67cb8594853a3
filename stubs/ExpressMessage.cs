// Stand-in for the express waybill entity, which lives in another assembly of the maker that is
// not part of this project: only the fields that the parsers, the settings and the start use, each
// with its caption, and the indexer through which the parsers write a field by its name.
using System.ComponentModel;

namespace Evmenia.DranoNo.Windows.Entities
{
    /// <summary>
    /// 快递单
    /// </summary>
    public class ExpressMessage
    {
        [DisplayName("收件人")]
        public string ReceiverName { get; set; }

        [DisplayName("收件人手机")]
        public string ReceiverMobile { get; set; }

        [DisplayName("收件省份")]
        public string ReceiverProvince { get; set; }

        [DisplayName("收件城市")]
        public string ReceiverCity { get; set; }

        [DisplayName("收件区县")]
        public string ReceiverTown { get; set; }

        [DisplayName("收件地址")]
        public string ReceiverAddress { get; set; }

        [DisplayName("寄件公司")]
        public string SenderCompany { get; set; }

        [DisplayName("寄件省份")]
        public string SenderProvince { get; set; }

        [DisplayName("寄件城市")]
        public string SenderCity { get; set; }

        [DisplayName("寄件区县")]
        public string SenderTown { get; set; }

        [DisplayName("寄件地址")]
        public string SenderAddress { get; set; }

        [DisplayName("寄件人")]
        public string SenderName { get; set; }

        [DisplayName("寄件邮编")]
        public string SenderPostCode { get; set; }

        [DisplayName("寄件人手机")]
        public string SenderMobile { get; set; }

        [DisplayName("寄件人电话")]
        public string SenderTel { get; set; }

        [DisplayName("货品")]
        public string WareName { get; set; }

        [DisplayName("备注")]
        public string Remark { get; set; }

        /// <summary>
        /// 按字段名读写
        /// </summary>
        public object this[string fieldName]
        {
            get { return GetType().GetProperty(fieldName).GetValue(this, null); }
            set { GetType().GetProperty(fieldName).SetValue(this, value, null); }
        }
    }
}
