namespace WSHelper.Entities
{
    /// <summary>
    /// 地区
    /// </summary>
    public class AreaPlus
    {
        public int Id;

        public int ParentId;

        public string Name;

        /// <summary>
        /// 类型：1 国家，2 省，3 市，4 区县
        /// </summary>
        public int Type;

        /// <summary>
        /// 第一级匹配：全称
        /// </summary>
        public string Match1;

        /// <summary>
        /// 第二级匹配：市的简称
        /// </summary>
        public string Match2;

        /// <summary>
        /// 第三级匹配：区县的简称
        /// </summary>
        public string Match3;
    }
}
