/*
 * Tests of the one ISO6976Excel instance, covering the 13 properties GetP returns, the Summary
 * rows the workbook gives back after SetISO6976 and GetISO6976, and the files that SaveISO6976 and
 * SaveConfig write. Fixed arrays give the components, fractions and expected results. Config
 * builds a config that keeps the first-run language and tables. Close and Row compare numbers
 * within a relative tolerance. Tests that change the instance's config rely on Dispose to assign
 * the saved one back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.XSSF.UserModel;
using PelteTor.Common;
using PelteTor.Modules.ISO6976;
using Xunit;

namespace PluginISO6976.Tests
{
    /// <summary>
    /// One class, so the tests of the one plug-in instance run one after another; each test puts
    /// the first-run config back. Expected values are worked out by hand from the component data
    /// (ISO 6976:2016); the uncertainties by central differences of the same property formulas.
    /// </summary>
    public class ISO6976ExcelTests : IDisposable
    {
        /// <summary>
        /// The folder both the saved workbooks and ISO6976Config.xml are looked up in, under the
        /// program's root path.
        /// </summary>
        static readonly string folder = Path.Combine(mConfig.GetRootPath(), "CPlugins/PluginISO6976");
        /// <summary>
        /// The shared singleton: every test works on this same object, so changes to its config
        /// outlive a test unless Dispose undoes them.
        /// </summary>
        readonly ISO6976Excel excel = ISO6976Excel.Instance;
        readonly ISO6976Config firstRun;

        public ISO6976ExcelTests()
        {
            // xUnit builds a new class instance for each test, so this is the config in place
            // before the test; because every Dispose assigns it back, it stays the first-run
            // config.
            firstRun = excel.ISO6976Config;
        }

        public void Dispose()
        {
            excel.ISO6976Config = firstRun;
        }

        /// <summary>
        /// Parallel arrays: index i names, weighs and gives the uncertainty of the same component.
        /// The fractions add up to 1.0 (0.9 + 0.05 + 0.02 + 0.02 + 0.01).
        /// </summary>
        static readonly string[] DisplayNames = { "甲烷", "乙烷", "丙烷", "氮气", "二氧化碳" };
        static readonly string[] SheetNames = { "methane", "ethane", "propane", "nitrogen", "carbon dioxide" };
        static readonly double[] Fractions = { 0.9, 0.05, 0.02, 0.02, 0.01 };
        static readonly double[] Uncertainties = { 0.002, 0.001, 0.0005, 0.0005, 0.0003 };

        // M, s, Hc_G, z, Hc_N, Hm_G, Hm_N, Hv_G, Hv_N, D, G, Wg, Wn
        static readonly double[] MethaneAt15 = { 16.04246, 0.04452, 891.51, 0.9980179696, 802.648, 55.57190107, 50.03272565, 37.77910468, 34.01344103, 0.679823867, 0.5547230975, 50.72400501, 45.66804767 };
        /// <summary>
        /// Same order as the list above, which is also the order of Summary columns F to R.
        /// </summary>
        static readonly double[] MixtureAt15 = { 17.8239414, 0.048443, 924.888, 0.9976532758, 834.69307, 51.89020651, 46.82988186, 39.20787593, 35.38433014, 0.7555929832, 0.6165492275, 49.93320429, 45.06372618 };
        /// <summary>
        /// Expected in Summary row 10 for the mixture at 15/15 °C.
        /// </summary>
        static readonly double[] MixtureUncertaintiesAt15 = { 0.05282232555, 0.0001465290933, 2.617778256, 1.419661757e-05, 2.379585124, 0.05645929493, 0.05091704095, 0.1115212548, 0.1013706557, 0.002249691517, 0.001835704669, 0.07769246071, 0.07094568649 };
        /// <summary>
        /// For t1 25, t2 60 and 100 kPa, the conditions WorkbookTakesNewConditions sets.
        /// </summary>
        static readonly double[] MixtureAt25And60And100kPa = { 17.8239414, 0.04828, 923.9399, 0.9976690416, 834.59351, 51.83701401, 46.82429611, 38.65488784, 34.91690154, 0.7457005111, 0.6165431851, 49.22918733, 44.46865023 };

        /// <summary>
        /// Names default to the display names. Index i is paired with Fractions and Uncertainties,
        /// so a names array must hold five entries in that order.
        /// </summary>
        static List<UserDefined> Mixture(string[] names = null) => (names ?? DisplayNames)
            .Select((name, i) => new UserDefined { Component = name, xi = Fractions[i], u_xi = Uncertainties[i] }).ToList();

        /// <summary>
        /// u_xi is left at its default of 0, so this composition has no uncertainties.
        /// </summary>
        static List<UserDefined> Methane() => new List<UserDefined> { new UserDefined { Component = "甲烷", xi = 1 } };

        /// <summary>
        /// Only conditions and composition vary; language and tables come from the first run so
        /// component lookups match.
        /// </summary>
        ISO6976Config Config(int t1, int t2, double pressureKPa, List<UserDefined> composition) => new ISO6976Config
        {
            CombustionTemperature = t1,
            MeteringTemperature = t2,
            PressureKPa = pressureKPa,
            InputComposition = "User-defined",
            UserDefineds = composition,
            LanguageType = firstRun.LanguageType,
            tables = firstRun.tables
        };

        static void Close(double expected, object actual)
        {
            // Relative tolerance: for expected 891.51 the difference may be up to about 8.9e-5.
            // When expected is 0, only an exact 0 passes.
            Assert.True(Math.Abs(expected - Convert.ToDouble(actual)) <= 1e-7 * Math.Abs(expected), $"expected {expected}, got {actual}");
        }

        static void Row(double[] expected, Dictionary<string, object> cells, int row)
        {
            for (int i = 0; i < expected.Length; i++)
            {
                // Column letter counts from F: i = 0 gives F9 and i = 12 gives R9.
                Close(expected[i], cells[$"{(char)('F' + i)}{row}"]);
            }
        }

        [Fact]
        public void FirstRunTakesDefaultsAndTheNamesOfTablesTxt()
        {
            Assert.Equal("User-defined", firstRun.InputComposition);
            Assert.Equal(15, firstRun.CombustionTemperature);
            Assert.Equal(15, firstRun.MeteringTemperature);
            Assert.Equal(LanguageType.Chinese, firstRun.LanguageType);
            Assert.Equal(new[] { "methane", "ethane", "propane", "n-butane", "2-methylpropane", "n-pentane", "2-methylbutane", "2,2-dimethylpropane", "n-hexane", "nitrogen", "carbon dioxide" },
                firstRun.tables.Select(t => t.Name1));
            Assert.Equal(new[] { "甲烷", "乙烷", "丙烷", "正丁烷", "异丁烷", "正戊烷", "异戊烷", "新戊烷", "正己烷", "氮气", "二氧化碳" },
                firstRun.tables.Select(t => t.UserName));
            // Every component's UserName equals its Name2.
            Assert.All(firstRun.tables, t => Assert.Equal(t.Name2, t.UserName));
        }

        [Fact]
        public void GetPComputesPureMethane()
        {
            var p = excel.GetP(101.325, 15, 15, Methane());
            for (int i = 0; i < MethaneAt15.Length; i++)
            {
                Close(MethaneAt15[i], p[i]);
            }
        }

        [Fact]
        public void GetPFindsDisplayAndSheetNamesAndSkipsUnknownOnes()
        {
            // Sheet names and display names must give identical arrays.
            Assert.Equal(excel.GetP(101.325, 15, 15, Mixture(SheetNames)), excel.GetP(101.325, 15, 15, Mixture()));

            // An unknown name (xenon) adds nothing and the rest is not rescaled. M is 0.9 ×
            // 16.04246 = 14.438214, Hc_G is 0.9 × 891.51 = 802.359, and Hc_N is 0.9 × 802.648 =
            // 722.3832.
            var p = excel.GetP(101.325, 15, 15, new List<UserDefined>
            {
                new UserDefined { Component = "甲烷", xi = 0.9 },
                new UserDefined { Component = "xenon", xi = 0.1 }
            });
            Close(14.438214, p[0]);
            Close(802.359, p[2]);
            Close(722.3832, p[4]);
        }

        // Pure methane: Hc_G and L° follow t1; s, T, Z_air follow t2 (60 is 60 °F, at 288.15 K).
        [Theory]
        [InlineData(25, 0, 890.58, 0.04886, 802.554, 0.7174476513, 0.5548507371)]
        [InlineData(0, 20, 892.92, 0.04317, 802.792, 0.6681494596, 0.55468505)]
        [InlineData(20, 60, 891.05, 0.04437, 802.606, 0.6798147847, 0.5547190161)]
        [InlineData(60, 15, 891.46, 0.04452, 802.644, 0.679823867, 0.5547230975)]
        public void GetPTakesTheColumnsOfTheTemperatures(int t1, int t2, double Hc_G, double s, double Hc_N, double D, double G)
        {
            // Indexes follow the order at MethaneAt15: 1 s, 2 Hc_G, 4 Hc_N, 9 D, 10 G.
            var p = excel.GetP(101.325, t1, t2, Methane());
            Close(s, p[1]);
            Close(Hc_G, p[2]);
            Close(Hc_N, p[4]);
            Close(D, p[9]);
            Close(G, p[10]);
        }

        [Fact]
        public void GetPIdealGasTakesZOne()
        {
            // Replaces the whole config with an ideal-gas one; Dispose restores the first-run
            // config afterwards.
            excel.ISO6976Config = new ISO6976Config { GasType = GasType.Ideal, tables = firstRun.tables };
            var p = excel.GetP(101.325, 15, 15, Methane());
            // Compared exactly, not within tolerance: the ideal gas must give z of exactly 1.
            Assert.Equal(1.0, p[3]);
            Close(0.6784764355, p[9]);
            Close(0.5536236194, p[10]);
        }

        [Fact]
        public void WorkbookGivesPropertiesAndUncertaintiesOfTheSetComposition()
        {
            excel.SetISO6976(Config(15, 15, 101.325, Mixture()));
            var cells = excel.GetISO6976();

            Row(MixtureAt15, cells, 9);
            Row(MixtureUncertaintiesAt15, cells, 10);
            // Two Summary entries are expected after one GetISO6976 call.
            Assert.Equal(2, excel.SummaryList.Count);
            // The report keeps M as a string, so it is parsed before comparing.
            Close(17.8239414, double.Parse(excel.ISO6976Config.ISO6976ReportInfo.M));
        }

        [Fact]
        public void WorkbookTakesNewConditionsAndLeavesNoEarlierRows()
        {
            excel.SetISO6976(Config(25, 60, 100, Mixture()));
            Row(MixtureAt25And60And100kPa, excel.GetISO6976(), 9);

            // Methane has zero uncertainties, so an all-zero row 10 shows that the mixture's
            // earlier uncertainties were not left behind.
            excel.SetISO6976(Config(15, 15, 101.325, Methane()));
            var cells = excel.GetISO6976();
            Row(MethaneAt15, cells, 9);
            Assert.All(Enumerable.Range(0, 13), i => Assert.Equal(0.0, cells[$"{(char)('F' + i)}10"]));
        }

        [Fact]
        public void SaveISO6976WritesANewWorkbookWithInputsAndResults()
        {
            excel.SetISO6976(Config(20, 0, 101.325, Mixture()));
            excel.GetISO6976();
            // Taking the file list first lets Single pick out exactly one new workbook; none or
            // two new files fail the test.
            var before = Directory.GetFiles(folder, "*.xlsx");
            Assert.True(excel.SaveISO6976());
            var saved = Assert.Single(Directory.GetFiles(folder, "*.xlsx").Except(before));
            try
            {
                using var stream = File.OpenRead(saved);
                var summary = new XSSFWorkbook(stream).GetSheet("Summary");
                // NPOI rows and cells are zero-based: row 1, cell 2 is C2 (t1), and row 8, cell 5
                // is F9 (M).
                Assert.Equal(20, summary.GetRow(1).GetCell(2).NumericCellValue);
                Assert.Equal(0, summary.GetRow(2).GetCell(2).NumericCellValue);
                Assert.Equal("User-defined", summary.GetRow(3).GetCell(2).StringCellValue);
                Assert.Equal("methane", summary.GetRow(8).GetCell(1).StringCellValue);
                Assert.Equal(0.9, summary.GetRow(8).GetCell(2).NumericCellValue);
                Assert.Equal("carbon dioxide", summary.GetRow(12).GetCell(1).StringCellValue);
                Close(17.8239414, summary.GetRow(8).GetCell(5).NumericCellValue);
                // H9 is Hc_G, here at t1 20 °C, which differs from the 15 °C value.
                Close(924.4186, summary.GetRow(8).GetCell(7).NumericCellValue);
            }
            finally
            {
                // Deleted even when an assertion fails, so later runs compare against an unchanged
                // folder.
                File.Delete(saved);
            }
        }

        [Fact]
        public void SaveConfigIsReadBackOnTheNextStart()
        {
            var path = Path.Combine(folder, "ISO6976Config.xml");
            // Assigned directly instead of through SetISO6976; SaveConfig is expected to write
            // this config.
            excel.ISO6976Config = Config(20, 0, 98.5, Mixture());
            try
            {
                excel.SaveConfig();
                var read = mConfig.XmlRead<ISO6976Config>(path, false);
                Assert.Equal(20, read.CombustionTemperature);
                Assert.Equal(0, read.MeteringTemperature);
                Assert.Equal(98.5, read.PressureKPa);
                Assert.Equal(LanguageType.Chinese, read.LanguageType);
                // Compared as tuples of name, fraction and uncertainty, in list order.
                Assert.Equal(Mixture().Select(x => (x.Component, x.xi, x.u_xi)), read.UserDefineds.Select(x => (x.Component, x.xi, x.u_xi)));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void GetDataFileNameNamesTheFileOrFolder()
        {
            // A file path gives its name without extension; a path ending in a slash gives its
            // last folder name.
            excel.GetDataFileName("/data/gas/sample.txt");
            Assert.Equal("sample", excel.DataFileName);
            excel.GetDataFileName("/data/gas/run1/");
            Assert.Equal("run1", excel.DataFileName);
        }
    }
}
