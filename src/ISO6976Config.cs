using System;
using System.Collections.Generic;

namespace PelteTor.Modules.ISO6976
{
    /// <summary>
    /// Numbered from 1; a first run sets Chinese, as a default-initialised 0 matches no member.
    /// </summary>
    public enum LanguageType
    {
        /// <summary>
        /// 英语
        /// </summary>
        English = 1,
        /// <summary>
        /// 中文
        /// </summary>
        Chinese = 2,
        /// <summary>
        /// 自定义
        /// </summary>
        Custom = 3
    }

    /// <summary>
    /// Settings read from and written to the XML file beside the workbook; a fresh instance has no
    /// temperatures or component names until they are set.
    /// </summary>
    public class ISO6976Config
    {
        /// <summary>
        /// Kept as an int because the sheet logic matches exact values 0, 15, 20 and 60.
        /// </summary>
        public int CombustionTemperature { get; set; }
        public int MeteringTemperature { get; set; }
        public string InputComposition { get; set; }

        public List<UserDefined> UserDefineds { get; set; }
        public LanguageType LanguageType { get; set; }
        public GasType GasType { get; set; }
        public GasState GasState { get; set; }
        /// <summary>
        /// Default is standard atmosphere in kPa; it divides the gas-constant term, so zero gives
        /// infinite density results.
        /// </summary>
        public double PressureKPa { get; set; } = 101.325;

        /// <summary>
        /// 启用为-开启，否则-关闭
        /// </summary>
        public bool IsEnabledForReport { get; set; }

        /// <summary>
        /// 体积能量密度单位
        /// </summary>
        public EnergyDensityUnit EnergyDensityUnit { get; set; }

        /// <summary>
        /// 报告列名设置
        /// </summary>
        public ISO6976ReportInfo ISO6976ReportInfo { get; set; } = new ISO6976ReportInfo();

        /// <summary>
        /// Component name map loaded from Tables.txt; UserName is what the user sees and Name1 is
        /// the name the sheets match on.
        /// </summary>
        public List<Table> tables { get; set; } = new List<Table>();

        /// <summary>
        /// Separate list from tables; nothing here fills it.
        /// </summary>
        public List<Table> ReportInfo { get; set; } = new List<Table>();

        public List<CalorificValueCorrectionFactor> CalorificValueCorrectionFactors { get; set; } = new List<CalorificValueCorrectionFactor>();


    }

    /// <summary>
    /// One row of Tables.txt: ID, Name1, Name2, with UserName starting as a copy of Name2.
    /// </summary>
    public class Table
    {
        public string ID { get; set; }
        public string Name1 { get; set; }
        public string Name2 { get; set; }

        /// <summary>
        /// 客户配置名称
        /// </summary>
        public string UserName { get; set; }
        public string ReportName { get; set; }
        /// <summary>
        /// 启用为-开启，否则-关闭
        /// </summary>
        public bool IsEnabledForReport { get; set; }

        /// <summary>
        /// 报告列顺序
        /// </summary>
        public int Index { get; set; }
    }

    /// <summary>
    /// One row of a correction-factor table; temperature unit and pressure default to °C and
    /// 101.325 kPa.
    /// </summary>
    public class CalorificValueCorrectionFactor
    {
        public string TemperatureUnit { get; set; } = "°C";
        public double AtmosphericPressure { get; set; } = 101.325;
        public double Temperature { get; set; }
        public double SaturationVaporPressure { get; set; }
        public double CorrectionFactor { get; set; }
    }

    /// <summary>
    /// Report column labels; defaults are Chinese and SetISO6976ReportInfo overwrites them with
    /// numbers taken from the Summary sheet.
    /// </summary>
    public class ISO6976ReportInfo
    {

        /// <summary>
        /// 求和因子
        /// </summary>
        public string s { get; set; } = "求和因子";

        /// <summary>
        /// 高位发热量(摩尔)
        /// </summary>
        public string Hc_G { get; set; } = "高位发热量(摩尔)";

        /// <summary>
        /// 压缩因子
        /// </summary>
        public string z { get; set; } = "压缩因子";

        /// <summary>
        /// 低位发热量(摩尔)
        /// </summary>
        public string Hc_N { get; set; } = "低位发热量(摩尔)";

        /// <summary>
        /// 高位发热量(质量)
        /// </summary>
        public string Hm_G { get; set; } = "高位发热量(质量)";

        /// <summary>
        /// 低位发热量(质量)
        /// </summary>
        public string Hm_N { get; set; } = "低位发热量(质量)";

        /// <summary>
        /// 低位沃泊指数
        /// </summary>
        public string Wn { get; set; } = "低位沃泊指数";

        /// <summary>
        /// 高位发热量(体积)
        /// </summary>
        public string Hv_G { get; set; } = "高位发热量(体积)";

        /// <summary>
        /// 高位发热量(体积)(饱和)
        /// </summary>
        public string R_RealSuperiorCV_Sat_Primary { get; set; } = "高位发热量(体积)(饱和)";

        /// <summary>
        /// 低位发热量(体积)
        /// </summary>
        public string Hv_N { get; set; } = "低位发热量(体积)";

        /// <summary>
        /// 低位发热量(体积)(饱和)
        /// </summary>
        public string R_RealInferiorCV_Sat_Primary { get; set; } = "低位发热量(体积)(饱和)";

        /// <summary>
        /// 相对气体密度
        /// </summary>
        public string G { get; set; } = "相对气体密度";

        /// <summary>
        /// 气体密度
        /// </summary>
        public string D { get; set; } = "气体密度";

        /// <summary>
        /// 高位沃泊指数
        /// </summary>
        public string Wg { get; set; } = "高位沃泊指数";

        /// <summary>
        /// 摩尔质量
        /// </summary>
        public string M { get; set; } = "摩尔质量";

        /// <summary>
        /// 总计
        /// </summary>
        public string Total { get; set; } = "总计";

    }
}
