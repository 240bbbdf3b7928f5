/*
 * Mirrors several worksheets as in-memory object arrays and computes the summary results directly
 * from those cached values, without evaluating workbook formulas. Sheets.Load copies the Auxilary
 * data, Tables and P_uP sheets. GetP then writes the pressure and two temperatures into the shared
 * Sheet_AuxilaryData, which derives type codes, kelvin temperatures, L°, the air compression
 * factor and the molar volume from them. Sheet_P_uP fills one row per component with values that
 * Sheet_Tables looks up by those type codes, and UpdateP evaluates the results into its row 1 and
 * returns them. The gas type comes from the ISO6976Excel configuration.
 */
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelteTor.Modules.ISO6976
{
    class Sheets
    {
        internal Sheet_Tables sheet_Tables;
        internal Sheet_AuxilaryData sheet_AuxilaryData;
        internal Sheet_Compositions sheet_Compositions;
        internal Sheet_P_uP sheet_P_UP;
        internal Sheet_r_Mi_Mj sheet_R_Mi_Mj;
        internal Sheet_r_xi_xj sheet_R_Xi_Xj;
        internal Sheet_Summary sheet_Summary;

        /// <summary>
        /// The auxiliary data is built first because the Tables and P_uP objects keep references to
        /// it. Only these three of the seven fields are assigned here.
        /// </summary>
        internal void Load(XSSFWorkbook workbook)
        {
            sheet_AuxilaryData = new Sheet_AuxilaryData(workbook.GetSheet("Auxilary data"));
            sheet_Tables = new Sheet_Tables(workbook.GetSheet("Tables"), sheet_AuxilaryData);
            sheet_P_UP = new Sheet_P_uP(workbook.GetSheet("P_uP"), sheet_AuxilaryData);
        }

        /// <summary>
        /// Order matters. The pressure is set before Sett2, which derives the molar volume from it.
        /// Both temperatures are set before AddUserDefined, whose table lookups use the type codes
        /// they store. Components are added before UpdateP.
        /// </summary>
        internal object[] GetP(double pressureKPa, int t1, int t2, List<UserDefined> userDefineds)
        {
            sheet_AuxilaryData.SetPressureKPa(pressureKPa);
            sheet_AuxilaryData.Sett1(t1);
            sheet_AuxilaryData.Sett2(t2);

            sheet_P_UP.AddUserDefined(userDefineds, sheet_Tables);
            return sheet_P_UP.UpdateP();
           
        }
    }

    /// <summary>
    /// Cached copy of the first 24 rows by 4 columns of Auxilary data. The same instance is shared
    /// by reference with Sheet_Tables and Sheet_P_uP, which read the cells that Sett1 and Sett2
    /// derive.
    /// </summary>
    class Sheet_AuxilaryData
    {
        internal object[,] table;
        internal Sheet_AuxilaryData(ISheet sheet)
        {
            int rowCount = 24;
            int colCount = 4;
            table = new object[rowCount, colCount];
            int rowIndex, colIndex;
            for (rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                var row = sheet.GetRow(rowIndex);
                if (row != null)
                {
                    for (colIndex = 0; colIndex < colCount; colIndex++)
                    {
                        var cell = row.GetCell(colIndex);
                        if (cell != null)
                        {
                            table[rowIndex, colIndex] = ExcelHelp.GetValue(cell);
                        }
                    }
                }
            }
        }

        internal void SetPressureKPa(double pressureKPa)
        {
            table[9, 2] = pressureKPa;
          
        }

        /// <summary>
        /// The type code is 1 for 0, 2 for 15, 3 for 60, 4 for 20 and 5 for any other value.
        /// Sheet_Tables.GetP uses column code + 16. For example t1 = 25 gives code 5, column 21,
        /// 298.15 K and L° from row 23.
        /// </summary>
        internal void Sett1(int t1)
        {
            table[2, 2] = t1;
            int t1_type = 0;

            if (t1 == 0)
            {
                t1_type = 1;
            }
            else if (t1 == 15)
            {
                t1_type = 2;
            }
            else if (t1 == 60)
            {
                t1_type = 3;
            } else if (t1 == 20)
            {
                t1_type = 4;
            }
            else
            {
                t1_type = 5;
            }

            table[4, 2] = t1_type;
            double t1_kelvin=273.15;
            // 60 is taken as 15 in kelvin, giving 288.15 rather than 333.15.
            if (t1 == 60)
            {
                t1_kelvin += 15;
            }
            else
            {
                t1_kelvin += t1;
            }
            table[6, 2] = t1_kelvin;
            // Type code 2 reads row 20, column 1; this value is L°, the enthalpy of vaporisation
            // of water used by UpdateHcN.
            table[14, 2] = table[18 + t1_type,1];

        }
        /// <summary>
        /// These codes have no case for 20. 0, 15 and 60 give 1 to 3 and anything else gives 4,
        /// which Sheet_Tables.GetP turns into column code + 10. For example t2 = 20 gives code 4,
        /// column 14, 293.15 K and Z_air from row 22.
        /// </summary>
        internal void Sett2(int t2)
        {
            table[3,2] = t2;
            int t2_type = 0;
            if (t2 == 0)
            {
                t2_type = 1;
            }
            else if (t2 == 15)
            {
                t2_type = 2;
            }
            else if (t2 == 60)
            {
                t2_type = 3;
            }
            else
            {
                t2_type = 4;
            }

            table[5, 2] = t2_type;
            double t2_kelvin = 273.15;
            if (t2 == 60)
            {
                t2_kelvin += 15;
            }
            else
            {
                t2_kelvin += t2;
            }

            table[7, 2] = t2_kelvin;
            // The compression factor of air used by UpdateG is read from column 3 of row 18 plus
            // the type code.
            table[12, 2] = table[18 + t2_type, 3];

            // Must run after SetPressureKPa. Molar volume V = R × T / p / 1000; for example
            // 8.314462618 × 288.15 / 101.325 / 1000 ≈ 0.02364.
            var gas_constant = Convert.ToDouble(table[10, 2]);
            var pressureKPa = Convert.ToDouble(table[9, 2]);
            table[13, 2] = gas_constant * t2_kelvin / pressureKPa / 1000;
        }
    }
    /// <summary>
    /// Caches 68 rows by 17 columns of a compositions sheet. Component rows start at 3 and hold j,
    /// xi, u_xi and the trimmed name in columns 12 to 15, so at most 65 components fit.
    /// </summary>
    class Sheet_Compositions
    {
        object[,] table;
        internal Sheet_Compositions(ISheet sheet)
        {
            int rowCount = 68;
            int colCount = 17;
            table = new object[rowCount, colCount];
            int rowIndex, colIndex;
            for (rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                var row = sheet.GetRow(rowIndex);
                if (row != null)
                {
                    for (colIndex = 0; colIndex < colCount; colIndex++)
                    {
                        var cell = row.GetCell(colIndex);
                        if (cell != null)
                        {
                            table[rowIndex, colIndex] = ExcelHelp.GetValue(cell);
                        }
                    }
                }
            }
        }

        private void Clear()
        {
            int colst = 12;
            for (int row = 3; row < table.GetLength(0); row++)
            {
                table[row, colst] = null;
                table[row, colst+1] = null;
                table[row, colst + 2] = null;
                table[row, colst + 3] = null;
            }
        }

        /// <summary>
        /// Clearing first stops rows from an earlier, longer list from surviving. An unknown
        /// component gets j = -1.
        /// </summary>
        internal void AddUserDefined(List<UserDefined> userDefineds, Sheet_Tables sheet_Tables)
        {
            Clear();
            int colst = 12;
            int startrow = 3;
            for (int i = 0; i < userDefineds.Count; i++)
            {
                colst = 12;
                table[startrow+i, colst++] = sheet_Tables.Getj(userDefineds[i].Component);
                table[startrow + i, colst++] = userDefineds[i].xi;
                table[startrow + i, colst++] = userDefineds[i].u_xi;
                table[startrow + i, colst++] = userDefineds[i].Component.Trim();
            }
        }
    }

    /// <summary>
    /// Row 1 holds the computed results in columns 2 to 14. Component rows start at 8, so the
    /// 68-row cache takes at most 60 components.
    /// </summary>
    class Sheet_P_uP
    {
        object[,] table;
        Sheet_AuxilaryData sheet_AuxilaryData;
        /// <summary>
        /// Assigned on the background load thread while ISO6976Excel is still being constructed.
        /// Updatez reads the gas type from its configuration.
        /// </summary>
        public ISO6976Excel excel= ISO6976Excel.Instance;
        internal Sheet_P_uP(ISheet sheet, Sheet_AuxilaryData sheet_AuxilaryData)
        {
            this.sheet_AuxilaryData = sheet_AuxilaryData;
            int rowCount = 68;
            int colCount = 28;
            table = new object[rowCount, colCount];
            int rowIndex, colIndex;
            for (rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                var row = sheet.GetRow(rowIndex);
                if (row != null)
                {
                    for (colIndex = 0; colIndex < colCount; colIndex++)
                    {
                        var cell = row.GetCell(colIndex);
                        if (cell != null)
                        {
                            table[rowIndex, colIndex] = ExcelHelp.GetValue(cell);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Nulls every component row so leftovers from an earlier call read as 0 in the sums. Rows
        /// 0 to 7 are kept, including the results in row 1.
        /// </summary>
        private void Clear()
        {
            for (int row = 8; row < table.GetLength(0); row++)
            {
                for (int col = 0; col < table.GetLength(1); col++)
                {
                    table[row, col] = null;
                }
            }
        }

        /// <summary>
        /// Per component row: j, name, xi, u_xi, then Mi, s term and Hc term from Tables in columns
        /// 4 to 6, plus hydrogen atoms bi and bi×xi in 26 and 27.
        /// </summary>
        internal void AddUserDefined(List<UserDefined> userDefineds, Sheet_Tables sheet_Tables)
        {
            Clear();
            int indexR = 8;
            int colst = 0;
            for (int i = 0; i < userDefineds.Count; i++)
            {
                colst = 0;
                var j = sheet_Tables.Getj(userDefineds[i].Component);
                table[indexR + i, colst++] = j;
                //组分
                table[indexR + i, colst++] = userDefineds[i].Component.Trim();
                //摩尔比
                table[indexR + i, colst++] = userDefineds[i].xi;
                //不确定度
                table[indexR + i, colst++] = userDefineds[i].u_xi;

                // An unknown component has j = -1, matches no table row and gets an empty list and
                // bi = 0. Its columns 4 to 6 stay null, so it adds nothing to the sums.
                var P=sheet_Tables.GetP(j,out var bi);
                P.ForEach(x =>
                {
                    table[indexR + i, colst++] = x;
                });

                //组分i的氢原子数
                table[indexR + i, 26] = bi;

                //组分i的氢原子数*摩尔比
                table[indexR + i, 27] = bi * userDefineds[i].xi;

            }
        }

        /// <summary>
        /// Each step reads cells filled by earlier ones, so the order is fixed. M, s and Hc_G come
        /// from the component rows, z from s and Hc_N from Hc_G. Mass values come from M, volume
        /// values and D from z and V, G from M and z, and Wg and Wn from the volume values and G.
        /// It returns 13 doubles in the order SetISO6976ReportInfo expects.
        /// </summary>
        internal object[] UpdateP()
        {
            UpdateM();
            Updates();
            UpdateHcG();
            Updatez();
            UpdateHcN();
            UpdateHmG();
            UpdateHmN();
            UpdateHvG();
            UpdateHvN();
            UpdateD();
            UpdateG();
            UpdateWG();
            UpdateWN();
            return GetArr(1, 2, 15);
        }

        /// <summary>
        /// Net volumetric value Hv_N divided by the square root of relative density G.
        /// </summary>
        private void UpdateWN()
        {
            var Hv_N = Convert.ToDouble(table[1, 10]);
            var G = Convert.ToDouble(table[1, 12]);
            // For example Hv_N = 34 and G = 0.64 give 34 / 0.8 = 42.5. A G of 0 gives infinity or
            // NaN.
            table[1, 14] = Hv_N / Math.Sqrt(G);
        }

        /// <summary>
        /// Same formula as UpdateWN but with the gross value Hv_G from column 9, writing column 13.
        /// </summary>
        private void UpdateWG()
        {
            var Hv_G = Convert.ToDouble(table[1, 9]);
            var G = Convert.ToDouble(table[1, 12]);
            table[1, 13] = Hv_G / Math.Sqrt(G);
        }

        /// <summary>
        /// G = Z_air / M_air × M / z; for an ideal gas z = 1, so G is the ratio of molar masses
        /// scaled by the compression factor of air.
        /// </summary>
        private void UpdateG()
        {
            var dry_air_mole_mass_m = Convert.ToDouble(sheet_AuxilaryData.table[11, 2]);
            var Z_air = Convert.ToDouble(sheet_AuxilaryData.table[12, 2]);
            var M = Convert.ToDouble(table[1, 2]);
            var z = Convert.ToDouble(table[1, 5]);

            // For example Z_air = 1, an air molar mass of 29, M = 17.4 and z = 1 give 17.4 / 29 =
            // 0.6.
            table[1, 12] = Z_air / dry_air_mole_mass_m * M / z;
        }

        /// <summary>
        /// Density D = M / (z × V) / 1000, with V the molar volume from Sett2.
        /// </summary>
        private void UpdateD()
        {
            var M = Convert.ToDouble(table[1, 2]);
            var z = Convert.ToDouble(table[1, 5]);
            var V = Convert.ToDouble(sheet_AuxilaryData.table[13, 2]);
            // With M = 17.4456, z = 0.9975 and V = 0.02364 this gives about 0.740.
            table[1, 11] = M / (z * V) / 1000;
        }

        /// <summary>
        /// Converts a molar value to a volumetric one the same way as UpdateD, dividing by z × V
        /// and then by 1000.
        /// </summary>
        private void UpdateHvN()
        {
            var Hc_N = Convert.ToDouble(table[1, 6]);
            var z = Convert.ToDouble(table[1, 5]);
            var V = Convert.ToDouble(sheet_AuxilaryData.table[13, 2]);
            table[1, 10] = Hc_N / (z * V) / 1000;
        }
        private void UpdateHvG()
        {
            var Hc_G = Convert.ToDouble(table[1, 4]);
            var z = Convert.ToDouble(table[1, 5]);
            var V = Convert.ToDouble(sheet_AuxilaryData.table[13, 2]);
            table[1, 9] = Hc_G / (z * V) / 1000;
        }

        /// <summary>
        /// Mass-based values are the molar values in columns 4 and 6 divided by M. With no
        /// components both are 0, so these give NaN.
        /// </summary>
        private void UpdateHmN()
        {
            var M = Convert.ToDouble(table[1, 2]);
            table[1, 8] = Convert.ToDouble(table[1, 6]) / M;
        }
        private void UpdateHmG()
        {
            var M = Convert.ToDouble(table[1, 2]);
            table[1, 7] = Convert.ToDouble(table[1, 4]) / M;
        }

        /// <summary>
        /// Net value = gross − (L° / 2) × Σ column 27, L° being the enthalpy of vaporisation of
        /// water.
        /// </summary>
        private void UpdateHcN()
        {
            // For example Hc_G = 900, L° = 44 and Σ bi × xi = 3.8 give 900 − 22 × 3.8 = 816.4.
            var L = Convert.ToDouble(sheet_AuxilaryData.table[14, 2]);
            var sum = SUM(GetDoubles(27, 8, 67));
            table[1, 6] = Convert.ToDouble(table[1, 4]) - (L / 2) * sum;
        }

        private double SUM(double[] array)
        {
            return array.Sum();
        }

        /// <summary>
        /// For a real gas, z = 1 − s², so s = 0.05 gives 0.9975. For an ideal gas, z = 1.
        /// </summary>
        private void Updatez()
        {
            if (excel.ISO6976Config.GasType == GasType.Real)
            {
                table[1, 5] = 1 - Math.Pow(Convert.ToDouble(table[1, 3]), 2);
            }
            else if (excel.ISO6976Config.GasType == GasType.Ideal)
            {
                table[1, 5] = 1;
            }
        }

        /// <summary>
        /// Sum of xi × column 6, where column 6 was filled from the Tables column picked by the t1
        /// type code.
        /// </summary>
        private void UpdateHcG()
        {
            var arr1 = GetDoubles(2, 8, 67);
            var arr2 = GetDoubles(6, 8, 67);
            var Hc_G = SUMPRODUCT(arr1, arr2);
            table[1, 4] = Hc_G;
        }

        /// <summary>
        /// s is the sum of xi × column 5, where that column comes from Tables by the t2 type code.
        /// Updatez squares it.
        /// </summary>
        private void Updates()
        {
            var arr1 = GetDoubles(2, 8, 67);
            var arr2 = GetDoubles(5, 8, 67);
            var s = SUMPRODUCT(arr1, arr2);
            table[1, 3] = s;
        }

        /// <summary>
        /// For example xi of 0.9 and 0.1 with Mi of 16.043 and 30.069 give 14.4387 + 3.0069 =
        /// 17.4456.
        /// </summary>
        private void UpdateM()
        {
            var arr1 = GetDoubles(2, 8, 67);
            var arr2 = GetDoubles(4, 8, 67);
            var M = SUMPRODUCT(arr1, arr2);
            table[1, 2] = M;
        }


        /// <summary>
        /// Zip stops at the shorter array, but every caller passes arrays of equal length from
        /// GetDoubles.
        /// </summary>
        private double SUMPRODUCT(double[] array1, double[] array2)
        {
            return array1.Zip(array2, (a, b) => a * b).Sum();
        }

        /// <summary>
        /// Reads rows from startRow up to but not including endRow. Null cells count as 0, and a
        /// non-numeric string throws FormatException.
        /// </summary>
        private double[] GetDoubles(int Col, int startRow, int endRow)
        {
            List<double> list = new List<double>();
            for (int i = startRow; i < endRow; i++)
            {
                var data = Convert.ToDouble(table[i, Col]);
                list.Add(data);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Reads columns from startCol up to but not including endCol, so (1, 2, 15) returns the 13
        /// results from M through Wn.
        /// </summary>
        private object[] GetArr(int row, int startCol, int endCol)
        {
            List<object> list = new List<object>();
            for (int i = startCol; i < endCol; i++)
            {
                var data = Convert.ToDouble(table[row, i]);
                list.Add(data);
            }
            return list.ToArray();
        }
    }

    class Sheet_r_Mi_Mj
    {
        object[,] table;
        internal Sheet_r_Mi_Mj(ISheet sheet)
        {
            int rowCount = 68;
            int colCount = 63;
            table = new object[rowCount, colCount];
            int rowIndex, colIndex;
            for (rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                var row = sheet.GetRow(rowIndex);
                if (row != null)
                {
                    for (colIndex = 0; colIndex < colCount; colIndex++)
                    {
                        var cell = row.GetCell(colIndex);
                        if (cell != null)
                        {
                            table[rowIndex, colIndex] = ExcelHelp.GetValue(cell);
                        }
                    }
                }
            }
        }
    }

    class Sheet_r_xi_xj
    {
        object[,] table;
        internal Sheet_r_xi_xj(ISheet sheet)
        {
            int rowCount = 68;
            int colCount = 63;
            table = new object[rowCount, colCount];
            int rowIndex, colIndex;
            for (rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                var row = sheet.GetRow(rowIndex);
                if (row != null)
                {
                    for (colIndex = 0; colIndex < colCount; colIndex++)
                    {
                        var cell = row.GetCell(colIndex);
                        if (cell != null)
                        {
                            table[rowIndex, colIndex] = ExcelHelp.GetValue(cell);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Caches 70 rows by 28 columns of Summary. Its setters change only this cache, not the
    /// workbook.
    /// </summary>
    class Sheet_Summary
    {
        object[,] table;
        internal Sheet_Summary(ISheet sheet)
        {
            int rowCount = 70;
            int colCount = 28;
            table = new object[rowCount, colCount];
            int rowIndex, colIndex;
            for (rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                var row = sheet.GetRow(rowIndex);
                if (row != null)
                {
                    for (colIndex = 0; colIndex < colCount; colIndex++)
                    {
                        var cell = row.GetCell(colIndex);
                        if (cell != null)
                        {
                            table[rowIndex, colIndex] = ExcelHelp.GetValue(cell);
                        }
                    }
                }
            }
        }

        internal void Sett1(int t1)
        {
            table[1, 2] = t1;

            if (t1 == 60)
            {
                table[1, 3] = "°F";
            }
            else
            {
                table[1, 3] = "°C";

            }
       
        }
        internal void Sett2(int t2)
        {
            table[2, 2] = t2;
            if (t2 == 60)
            {
                table[2, 3] = "°F";
            }
            else
            {
                table[2, 3] = "°C";

            }
        }

        private void Clear()
        {
            int colst = 0;
            for (int row = 8; row < table.GetLength(0); row++)
            {
                colst = 0;
                table[row, colst++] = null;
                table[row, colst++] = null;
                table[row, colst++] = null;
                table[row, colst++] = null;
            }
        }

        /// <summary>
        /// Component rows start at 8 and hold j, trimmed name, xi and u_xi, so at most 62 fit in
        /// the 70-row cache.
        /// </summary>
        internal void AddUserDefined(List<UserDefined> userDefineds, Sheet_Tables sheet_Tables)
        {
            Clear();
            int colst = 0;
            int startrow = 8;
            for (int i = 0; i < userDefineds.Count; i++)
            {
                colst = 0;
                table[startrow + i, colst++] = sheet_Tables.Getj(userDefineds[i].Component);
                table[startrow + i, colst++] = userDefineds[i].Component.Trim();
                table[startrow + i, colst++] = userDefineds[i].xi;
                table[startrow + i, colst++] = userDefineds[i].u_xi;
            }
        }

        /// <summary>
        /// "User-defined" gets code 4. Any other value must end in a digit, which becomes the code
        /// in column 3, so a value ending in 2 gives 2. An empty string or a final non-digit
        /// throws.
        /// </summary>
        internal void SetInputType( string value= "User-defined")
        {
            if (value == "User-defined")
            {
                table[3,2] = value;
                table[3, 3] = 4;
            }
            else
            {
                table[3, 2] = value;
                table[3, 3] = Convert.ToInt16(value.Substring(value.Length - 1, 1));
            }
        }
    }

    /// <summary>
    /// Cached component table: column 0 index j, column 2 name, column 3 molar mass, 6 hydrogen
    /// atoms bi, and temperature-dependent columns from 10.
    /// </summary>
    class Sheet_Tables
    {
        object[,] table;
        Sheet_AuxilaryData sheet_AuxilaryData;
        internal Sheet_Tables(ISheet sheet, Sheet_AuxilaryData sheet_AuxilaryData)
        {
            this.sheet_AuxilaryData = sheet_AuxilaryData;
            int rowCount = 64;
            int colCount = 28;
            table = new object[rowCount, colCount];
            int rowIndex, colIndex;
            for (rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                var row = sheet.GetRow(rowIndex);
                if (row != null)
                {
                    for (colIndex = 0; colIndex < colCount; colIndex++)
                    {
                        var cell = row.GetCell(colIndex);
                        if (cell != null)
                        {
                            table[rowIndex, colIndex] = ExcelHelp.GetValue(cell);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches from row 1 and compares trimmed names in column 2. The first match wins and its
        /// column 0 is rounded to a short. -1 means no match.
        /// </summary>
        internal int Getj(string component)
        {
            component = component.Trim();
            for (int i = 1; i < table.GetLength(0); i++)
            {
                string component1 = table[i, 2] as string;
                if (component1 != null && component1.Trim() == component)
                {
                    return Convert.ToInt16(table[i, 0]);
                }
            }
            return -1;
        }

        internal double GetMi(int j)
        {
            for (int i = 1; i < table.GetLength(0); i++)
            {
                if (table[i, 0].Equals(j))
                {
                    return ((int)(table[i, 3]));
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns, for row j, Mi, the value in column (t2 code + 10) and the value in column (t1
        /// code + 16), with bi through the out parameter. For example codes of 2 and 2 pick columns
        /// 12 and 18.
        /// </summary>
        internal List<double> GetP(int j, out double bi)
        {
            bi = 0;
            int Zt = Convert.ToInt32(sheet_AuxilaryData.table[4, 2]);
            int Ct = Convert.ToInt32(sheet_AuxilaryData.table[5, 2]);
            List<double> arr = new List<double>();
            for (int i = 1; i < table.GetLength(0); i++)
            {
                var j1 = table[i, 0];
                // Text and empty cells in column 0 are skipped. Numeric cells come back as double
                // and must equal j.
                if (j1 is double)
                {
                    var data = (double)j1;
                    if (data != j)
                    {
                        continue;
                    }
                }
                else if (!(j1 is int))
                {
                    continue;
                }
                arr.Add(Convert.ToDouble(table[i, 3]));
                arr.Add(Convert.ToDouble(table[i, Ct + 10]));
                arr.Add(Convert.ToDouble(table[i, Zt + 16]));
                bi = Convert.ToDouble(table[i, 6]);
            }
            return arr;
        }
    }
}
