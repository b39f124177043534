// Stand-in for the DCON Utility host's Utility and IOModule libraries: hex text, firmware numbers,
// the library's assembly name and version, and the host's language setting.
using System;
using System.Reflection;

namespace LANNOTRA
{
    public class Utility
    {
        public static string assemName = Assembly.GetExecutingAssembly().GetName().Name;
        public static string assemVer = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        public static string UseLanguage = "English";

        public static string Hex(int value, int digits)
        {
            return value.ToString("X" + digits);
        }
        public static int ToFirmware(string firmware)
        {
            int value = 0;
            if (!int.TryParse(firmware, System.Globalization.NumberStyles.HexNumber, null, out value)) return 0;
            return value;
        }
    }

    public class IOModule
    {
        public static string assemName = Utility.assemName;
        public static string assemVer = Utility.assemVer;
    }
}
