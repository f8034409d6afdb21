namespace Cysafen.Knight.Core.KnightConfig
{
    public class KnightConstant
    {
        /// <summary>
        /// 自动备份的周期: 每天, 每周, 指定日期
        /// </summary>
        public enum BackUpType
        {
            Day,
            Week,
            Date
        }
    }
}
