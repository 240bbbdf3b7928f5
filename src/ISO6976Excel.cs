/*
 * Holds the plugin's workbook template and its XML configuration in one shared instance, created
 * on first use. Construction reads the workbook into memory, loads the saved configuration or
 * builds a default from Tables.txt, and starts building the in-memory Sheets model on a background
 * task. Results come by two routes. SetISO6976 writes inputs into the workbook and GetISO6976
 * evaluates its formulas and reads Summary back. GetP maps component names and passes them to the
 * Sheets model once loading ends. SaveConfig persists the configuration and SaveISO6976 writes the
 * edited workbook to a new file.
 */
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PelteTor.Common;

namespace PelteTor.Modules.ISO6976
{
    public class ISO6976Excel
    {
        private string path = Path.Combine(mConfig.GetRootPath(), "CPlugins/PluginISO6976/ISO6976.xlsx");
        private string syspath = Path.Combine(mConfig.GetRootPath(), "CPlugins/PluginISO6976/ISO6976Config.xml");

        private static ISO6976Excel instance;
        private XSSFWorkbook workbook;

        /// <summary>
        /// 程序的配置对象
        /// </summary>
        public ISO6976Config ISO6976Config { get; set; }
        public List<List<object>> SummaryList { get; set; }

        private ISO6976Excel()
        {
            Init();
        }
        Sheets sheets;
        Task sheetsLoad;

        private void Init()
        {

            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                workbook = new XSSFWorkbook(fs, false);
            }

            if (File.Exists(syspath))
            {
                ISO6976Config = mConfig.XmlRead<ISO6976Config>(syspath, false);
            }
            else
            {
                // The default configuration uses 15 for both temperatures, a user-defined
                // composition, Chinese labels and the component name table from Tables.txt.
                ISO6976Config = new ISO6976Config();
                ISO6976Config.InputComposition = "User-defined";
                ISO6976Config.CombustionTemperature = 15;
                ISO6976Config.MeteringTemperature = 15;
                ISO6976Config.tables = GetTables();
                ISO6976Config.LanguageType = LanguageType.Chinese;
            }

            // The sheet model loads in the background; GetP waits for it to finish.
            sheetsLoad = Task.Run(() =>
            {
      
                // Sheet_P_uP reads ISO6976Excel.Instance on this thread. That call waits on
                // lockObject until the constructor returns and instance is assigned, so it gets
                // this object rather than building a second one.
                sheets = new Sheets();
                sheets.Load(workbook);
            });
        }

        /// <summary>
        /// Every line of Tables.txt must hold at least three tab-separated fields. UserName starts
        /// equal to Name2, and user component names are matched against it when they are mapped to
        /// Name1.
        /// </summary>
        private List<Table> GetTables()
        {
            var result = new List<Table>();
            var infos = File.ReadAllLines(Path.Combine(mConfig.GetRootPath(), "CPlugins/PluginISO6976/Tables.txt"));
            foreach (var item in infos)
            {
                var arr = item.Split('\t');
                result.Add(new Table() { ID = arr[0], Name1 = arr[1], Name2 = arr[2], UserName = arr[2] });
            }
            return result;
        }

        /// <summary>
        /// The outer test skips locking once the instance exists. The inner test stops two threads
        /// that both saw null from each constructing the workbook.
        /// </summary>
        public static ISO6976Excel Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockObject)
                    {
                        if (instance == null)
                        {
                            instance = new ISO6976Excel();
                        }
                    }
                }
                return instance;
            }
        }
        private static readonly object lockObject = new object();

        /// <summary>
        /// Keeps the last path segment without its extension, after trailing slashes are stripped.
        /// For example "data/run1.csv" gives "run1" and "data/batch/" gives "batch".
        /// </summary>
        public void GetDataFileName(string path)
        {
            DataFileName = Path.GetFileNameWithoutExtension(path.TrimEnd('/', '\\'));
        }
        /// <summary>
        /// Writes inputs for GetISO6976 into Summary and puts the pressure into Auxilary data.
        /// UserDefineds must not be null, and every row and cell addressed must exist in the
        /// template.
        /// </summary>
        public void SetISO6976(ISO6976Config iSO6976)
        {
            ISO6976Config = iSO6976;
            var Summary = workbook.GetSheet("Summary");
            SetValue(Summary.GetRow(1).GetCell(2), typeof(double), iSO6976.CombustionTemperature);
            SetValue(Summary.GetRow(2).GetCell(2), typeof(double), iSO6976.MeteringTemperature);
            SetValue(Summary.GetRow(3).GetCell(2), typeof(string), iSO6976.InputComposition);
            // All 60 component rows are rewritten on each call, so entries left from an earlier,
            // longer list are blanked. Components past the 60th are not written.
            for (int i = 0; i < 60; i++)
            {
                var row = Summary.GetRow(8 + i);
                var x = i < iSO6976.UserDefineds.Count ? iSO6976.UserDefineds[i] : null;
                // A name matching a table UserName is written as that table's Name1, otherwise as
                // typed. A null type for missing entries makes SetValue blank the cell.
                var t = iSO6976.tables.FirstOrDefault(a => x != null && x.Component == a.UserName);
                SetValue(row.GetCell(1), x == null ? null : typeof(string), t != null ? t.Name1 : x?.Component);
                SetValue(row.GetCell(2), x == null ? null : typeof(double), x?.xi);
                SetValue(row.GetCell(3), x == null ? null : typeof(double), x?.u_xi);
            }
            SetValue(workbook.GetSheet("Auxilary data").GetRow(9).GetCell(2), typeof(double), iSO6976.PressureKPa);
        }

        /// <summary>
        /// Any type other than string or double, including null, clears the cell to Blank and
        /// ignores value. With the string type, value must not be null.
        /// </summary>
        private void SetValue(ICell cell, Type type, object value)
        {
            if (typeof(string) == type)
            {
                cell.SetCellType(CellType.String);
                cell.SetCellValue(value.ToString());
            }
            else if (typeof(double) == type)
            {
                cell.SetCellType(CellType.Numeric);
                cell.SetCellValue(Convert.ToDouble(value));
            }
            else
            {
                cell.SetCellValue(String.Empty);
                cell.SetCellType(CellType.Blank);
            }
        }

        private object GetValue(ICell cell)
        {
            if (cell.CellType == CellType.String)
            {
                return cell.StringCellValue;
            }
            else if (cell.CellType == CellType.Numeric)
            {
                return cell.NumericCellValue;
            }
            else if (cell.CellType == CellType.Formula)
            {
                if (cell.CachedFormulaResultType == CellType.Numeric)
                {
                    return cell.NumericCellValue;
                }
                else if (cell.CachedFormulaResultType == CellType.String)
                {
                    return cell.StringCellValue;
                }
            }

            return null;
        }

        public string DataFileName { get; set; }

        public Dictionary<string, object> GetISO6976()
        {
            Dictionary<string, object> keyValuePairs = null;
            List<List<object>> _table = new List<List<object>>();
            if (workbook != null)
            {
                keyValuePairs = new Dictionary<string, object>();
                workbook.GetCreationHelper().CreateFormulaEvaluator().EvaluateAll();

                var Summary = workbook.GetSheet("Summary");
                Enumerable.Range(8, 2).ToList().ForEach(x =>
                {
                    List<object> arr = new List<object>();

                    // Takes 13 entries of the row's cell list starting at list position 5.
                    // Positions count only cells that exist, and the row needs at least 18 of
                    // them.
                    Summary.GetRow(x).Cells.GetRange(5, 13).ForEach(c =>
                    {
                        var adr = c.Address.FormatAsString();
                        var value = GetValue(c);
                        // Keys are A1-style addresses such as "F9". A repeated address keeps its
                        // first value, and the row list gets an empty string in its place.
                        if (keyValuePairs.TryAdd(adr, value))
                        {
                            Console.WriteLine(adr + ":" + value);
                            arr.Add(value);
                        }
                        else
                        {
                            Console.WriteLine("添加失败:" + adr);
                            arr.Add("");
                        }
                    });
                    _table.Add(arr);

                });
                SummaryList = _table;
                SetISO6976ReportInfo();
                return keyValuePairs;
            }
            return null;
        }

        /// <summary>
        /// Replaces the label texts with the numbers from Summary row 8, taken in order M, s, Hc_G,
        /// z, Hc_N, Hm_G, Hm_N, Hv_G, Hv_N, D, G, Wg, Wn. This is the same order UpdateP returns.
        /// It needs SummaryList from GetISO6976.
        /// </summary>
        public void SetISO6976ReportInfo()
        {
            int index = 0;
            ISO6976Config.ISO6976ReportInfo.M = GetValue(index++);
            ISO6976Config.ISO6976ReportInfo.s = GetValue(index++);
            ISO6976Config.ISO6976ReportInfo.Hc_G = GetValue(index++);
            ISO6976Config.ISO6976ReportInfo.z = GetValue(index++);
            ISO6976Config.ISO6976ReportInfo.Hc_N = GetValue(index++);
            ISO6976Config.ISO6976ReportInfo.Hm_G = GetValue(index++);
            ISO6976Config.ISO6976ReportInfo.Hm_N = GetValue(index++);
            ISO6976Config.ISO6976ReportInfo.Hv_G = GetValue(index++);
            ISO6976Config.ISO6976ReportInfo.Hv_N = GetValue(index++);
            ISO6976Config.ISO6976ReportInfo.D = GetValue(index++);
            ISO6976Config.ISO6976ReportInfo.G = GetValue(index++);
            ISO6976Config.ISO6976ReportInfo.Wg = GetValue(index++);
            ISO6976Config.ISO6976ReportInfo.Wn = GetValue(index++);

        }

        private string GetValue(int index)
        {
            if (SummaryList[0][index] != null)
            {
                return AConvert.ToDouble(SummaryList[0][index].ToString()).ToString();
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Each save goes to a new, randomly named .xlsx in the plugin folder, so the template at
        /// path is never overwritten. It returns false only when no workbook is loaded.
        /// </summary>
        public bool SaveISO6976()
        {
            if (workbook != null)
            {
                using (FileStream fs = new FileStream(Path.Combine(mConfig.GetRootPath(), "CPlugins/PluginISO6976/" + Path.GetRandomFileName() + ".xlsx"), FileMode.Create))
                {
                    workbook.Write(fs, false);
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Names matching a table UserName are replaced by Name1 in place, so the caller's
        /// UserDefined objects keep the mapped name afterwards. An exception from the background
        /// load surfaces here through Wait.
        /// </summary>
        public object[] GetP(double pressureKPa, int t1, int t2, List<UserDefined> userDefineds)
        {
            userDefineds.ForEach(x => {
                var t=  ISO6976Config.tables.FirstOrDefault(a => { return x.Component == a.UserName; });
                if (t != null)
                {
                    x.Component = t.Name1;
                }
            });

           sheetsLoad.Wait();
           return sheets.GetP(pressureKPa, t1, t2, userDefineds);
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        public void SaveConfig()
        {
            mConfig.XmlWrite(syspath, ISO6976Config);
        }
    }
}
