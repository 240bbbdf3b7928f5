// Stands in for the host program that loads the plug-in, which is not here: it does the host's
// part from the command line and no more.
using System.Globalization;
using PelteTor.Modules.ISO6976;

if (args.Length < 1)
{
    Console.Error.WriteLine("usage: dotnet run --project example -- gas.txt [t1 t2 [pressureKPa]]");
    return 1;
}

// One component a line: name (display or sheet name), mole fraction, uncertainty, tab-separated.
List<UserDefined> ReadComposition() => File.ReadAllLines(args[0])
    .Where(line => line.Trim() != "")
    .Select(line => line.Split('\t'))
    .Select(f => new UserDefined
    {
        Component = f[0],
        xi = double.Parse(f[1], CultureInfo.InvariantCulture),
        u_xi = double.Parse(f[2], CultureInfo.InvariantCulture)
    })
    .ToList();

var excel = ISO6976Excel.Instance;
excel.GetDataFileName(args[0]);
Console.WriteLine("DataFileName: " + excel.DataFileName);

var config = excel.ISO6976Config;
config.UserDefineds = ReadComposition();
if (args.Length >= 3)
{
    config.CombustionTemperature = int.Parse(args[1]);
    config.MeteringTemperature = int.Parse(args[2]);
}
if (args.Length >= 4)
{
    config.PressureKPa = double.Parse(args[3], CultureInfo.InvariantCulture);
}
Console.WriteLine($"t1 {config.CombustionTemperature}, t2 {config.MeteringTemperature}, {config.PressureKPa} kPa, {config.GasType} gas");

// GetP renames the list's components to the sheet names, so it gets its own copy.
var values = excel.GetP(config.PressureKPa, config.CombustionTemperature, config.MeteringTemperature, ReadComposition());
string[] names = { "M", "s", "Hc_G", "z", "Hc_N", "Hm_G", "Hm_N", "Hv_G", "Hv_N", "D", "G", "Wg", "Wn" };
Console.WriteLine("GetP:");
for (int i = 0; i < names.Length; i++)
{
    Console.WriteLine($"  {names[i]} = {values[i]}");
}

excel.SetISO6976(config);
Console.WriteLine("SetISO6976: composition and conditions written into the workbook");
Console.WriteLine("GetISO6976 (Summary row 9 the properties, row 10 their uncertainties):");
excel.GetISO6976();
Console.WriteLine("SaveISO6976: " + (excel.SaveISO6976() ? "workbook saved as a new file in CPlugins/PluginISO6976/" : "no workbook"));
excel.SaveConfig();
Console.WriteLine("SaveConfig: settings saved to CPlugins/PluginISO6976/ISO6976Config.xml");
return 0;
