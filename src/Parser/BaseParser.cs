/*
 * Base for text parsers that each pull fields out of Content into Form, plus a factory that builds
 * a parser from its type name. A caller creates a parser, assigns ParserMatchs, calls Do, and can
 * pass the shortened Content to the next parser through the overload that copies Form and Content.
 */
namespace WSHelper.Parser
{
    public interface IParser
    {
        void Do();
    }

    /// <summary>
    /// 解析器
    /// </summary>
    abstract class BaseParser : IParser
    {
        /// <summary>
        /// Parsers created through the copying overload share this same object, so fields written
        /// by one are seen by the next.
        /// </summary>
        public Evmenia.DranoNo.Windows.Entities.ExpressMessage Form;

        /// <summary>
        /// 解析内容
        /// </summary>
        public string Content;

        /// <summary>
        /// 匹配表达式数组
        /// </summary>
        public System.Collections.Generic.List<WSHelper.Entities.ParserMatch> ParserMatchs;

        /// <summary>
        /// 声明虚函数Do
        /// </summary>
        public abstract void Do();

        /// <summary>
        /// 实体化
        /// </summary>
        /// <param name="name"></param>
        /// <param name="content"></param>
        /// <param name="form"></param>
        /// <returns></returns>
        public static BaseParser CreateInstance(string name, Evmenia.DranoNo.Windows.Entities.ExpressMessage form, string content)
        {
            // The name must match one of these cases exactly; any other name returns null, which
            // the caller must check before calling Do.
            switch (name)
            {
                case "AddressParser":
                    return new AddressParser(form, content);
                case "SenderParser":
                    return new SenderParser(form, content);
                case "ReceiverFirstParser":
                    return new ReceiverFirstParser(form, content);
                case "ReceiverLastParser":
                    return new ReceiverLastParser(form, content);
                case "WareParser":
                    return new WareParser(form, content);
                case "UserParser":
                    return new UserParser(form, content);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only Form and Content are carried over; ParserMatchs is not copied, so the new parser
        /// needs its own pattern list assigned.
        /// </summary>
        public static BaseParser CreateInstance(string name, BaseParser baseParser)
        {
            return CreateInstance(name, baseParser.Form, baseParser.Content);
        }

    }
}
