// Stand-in for the DCON Utility host's Var: the data formats, the type-code names of the I-8000/I-87K manuals
// with the full scale of each (engineering unit), and the host's messages.
namespace LANNOTRA
{
    public class Var
    {
        public static string[] formatString = { "Engineering Unit", "% of FSR", "2's Complement", "Ohms" };
        public static string[] gsRangeCode = new string[256];
        public static float[] gsRangeFull = new float[256];
        public static string communicationConfigInfo = "The module's communication settings have changed: search for the module again.";
        public static string communicationConfigError = "The module does not answer: check its address, baud rate and checksum.";
        public static string possibleInitConfigInfo = "The module may be in INIT mode: the settings read are the INIT settings.";
        public static string ZTConfigInfo = "The single-ended/differential setting takes effect after the module restarts.";

        static Var()
        {
            for (int i = 0; i < 256; i++) gsRangeCode[i] = string.Empty;
            Range(0x00, "-15 ~ +15 mV", 15);
            Range(0x01, "-50 ~ +50 mV", 50);
            Range(0x02, "-100 ~ +100 mV", 100);
            Range(0x03, "-500 ~ +500 mV", 500);
            Range(0x04, "-1 ~ +1 V", 1);
            Range(0x05, "-2.5 ~ +2.5 V", 2.5f);
            Range(0x06, "-20 ~ +20 mA", 20);
            Range(0x07, "+4 ~ +20 mA", 20);
            Range(0x08, "-10V ~ +10V", 10);
            Range(0x09, "-5V ~ +5V", 5);
            Range(0x0A, "-1V ~ +1V", 1);
            Range(0x0B, "-500mV ~ +500mV", 500);
            Range(0x0C, "-150mV ~ +150mV", 150);
            Range(0x0D, "-20mA ~ +20mA", 20);
            Range(0x0E, "J type thermocouple", 760);
            Range(0x0F, "K type thermocouple", 1372);
            Range(0x10, "T type thermocouple", 400);
            Range(0x11, "E type thermocouple", 1000);
            Range(0x12, "R type thermocouple", 1768);
            Range(0x13, "S type thermocouple", 1768);
            Range(0x14, "B type thermocouple", 1820);
            Range(0x15, "N type thermocouple", 1300);
            Range(0x16, "C type thermocouple", 2320);
            Range(0x17, "L type thermocouple", 800);
            Range(0x18, "M type thermocouple", 100);
            Range(0x19, "L type DIN43710 thermocouple", 900);
            Range(0x1A, "0 ~ +20 mA", 20);
            Range(0x1B, "-150V ~ +150V", 150);
            Range(0x1C, "-50V ~ +50V", 50);
            Range(0x20, "Pt100 a=0.00385 -100 ~ +100 C", 100);
            Range(0x21, "Pt100 a=0.00385 0 ~ +100 C", 100);
            Range(0x22, "Pt100 a=0.00385 0 ~ +200 C", 200);
            Range(0x23, "Pt100 a=0.00385 0 ~ +600 C", 600);
            Range(0x24, "Pt100 a=0.003916 -100 ~ +100 C", 100);
            Range(0x25, "Pt100 a=0.003916 0 ~ +100 C", 100);
            Range(0x26, "Pt100 a=0.003916 0 ~ +200 C", 200);
            Range(0x27, "Pt100 a=0.003916 0 ~ +600 C", 600);
            Range(0x28, "Ni120 -80 ~ +100 C", 100);
            Range(0x29, "Ni120 0 ~ +100 C", 100);
            Range(0x2A, "Pt1000 a=0.00385 -200 ~ +600 C", 600);
            Range(0x2B, "Cu100 a=0.00421 -20 ~ +150 C", 150);
            Range(0x2C, "Cu100 a=0.00427 0 ~ +200 C", 200);
            Range(0x2D, "Cu1000 a=0.00421 -20 ~ +150 C", 150);
            Range(0x2E, "Pt100 a=0.00385 -200 ~ +200 C", 200);
            Range(0x2F, "Pt100 a=0.003916 -200 ~ +200 C", 200);
            Range(0x80, "Pt100 a=0.00385 -200 ~ +600 C", 600);
            Range(0x81, "Pt100 a=0.003916 -200 ~ +600 C", 600);
            Range(0x82, "Cu50 a=0.00428 -50 ~ +150 C", 150);
            Range(0x83, "Cu100 a=0.00428 -50 ~ +150 C", 150);
            Range(0x84, "Ni100 -60 ~ +180 C", 180);
            Range(0x85, "Ni1000 -60 ~ +180 C", 180);
        }
        static void Range(int code, string name, float fullScale)
        {
            gsRangeCode[code] = name;
            gsRangeFull[code] = fullScale;
        }
    }
}
