using Autodesk.Revit.DB;
using GarveDex.Revit.Extentions;

namespace GarveDex.Revit.Extentions.Calculate.Heating
{
    /// <summary>
    /// 散热器信息类
    /// </summary>
    public class RadiatorSymbolInfo
    {
        /// <summary>
        /// 散热器族类型
        /// </summary>
        public FamilySymbol symbol;

        /// <summary>
        /// 散热器单片功率W
        /// </summary>
        public double Power;

        /// <summary>
        /// 散热器单片长度mm
        /// </summary>
        public double Length;

        /// <summary>
        /// 数据初始化
        /// </summary>
        /// <param name="symbol"></param>
        /// <param name="Power"></param>
        /// <param name="Length"></param>
        public RadiatorSymbolInfo(FamilySymbol symbol, double Power, double Length)
        {
            this.symbol = symbol;
            this.Power = Power;
            this.Length = Length;
        }
        /// <summary>
        /// 返回信息
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "symbolId=" + symbol.Id + ";Power=" + Power.ToString() + ";Length=" + Length.ToString();
        }

    }
}
