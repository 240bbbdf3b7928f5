/*
 * Turns a cell into a plain object for the in-memory sheet caches. For a formula it uses the
 * result cached in the file and does not evaluate anything.
 */
using NPOI.SS.UserModel;
using System;

namespace PelteTor.Modules.ISO6976
{
    internal class ExcelHelp
    {
        internal static object GetValue(ICell cell)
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

            // Blank, boolean and error cells give null, and so do formulas whose cached result is
            // neither numeric nor string.
            return null;
        }
    }
}
