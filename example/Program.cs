// The example host: does the DCON Utility host's part for one stand-in module (stubs/I8KModule.cs).
// It fills the CIO as the host does after a module search and opens the plug-in through DCON_8KAI.Execute.
using System;
using System.Globalization;

namespace LANNOTRA
{
    public class Host
    {
        /// <summary>
        /// Every option after ID and FIRMWARE is optional; its default is the one given in
        /// FindModule.
        /// </summary>
        const string usage = "example ID FIRMWARE [--offline] [--remote] [--slot N] [--debug] [--language NAME] [--moduletype N]\n" +
            "        [--type XX] [--inputs V0,V1,...] [--single] [--cjc T]";

        /// <summary>
        /// The plug-in opens a Windows Forms dialog, which needs a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine(usage);
                return;
            }
            // Subscribes before Execute, so that a failure while the dialog loads is printed and
            // not lost.
            EventCenter.ExceptionEvent += new EventCenter.ExceptionHandler(OnException);
            CIO io = FindModule(args);
            new DCON_8KAI().Execute(io, io.isOffline);
        }
        static void OnException(string exceptionSource, string msg)
        {
            Console.WriteLine(exceptionSource + ": " + msg);
        }
        static string Option(string[] args, string name, string otherwise)
        {
            int i = Array.IndexOf(args, name);
            // Gives the argument that follows the flag; a flag given last, with no value after it,
            // falls back to the default.
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : otherwise;
        }
        public static CIO FindModule(string[] args)
        {
            CIO io = new CIO();
            string id = args[0];
            bool single = Array.IndexOf(args, "--single") >= 0;
            io.module.ID = id;
            io.module.Firmware = args[1];
            // int.Parse throws on text that is not a number, here and for --slot.
            io.module.moduleType = int.Parse(Option(args, "--moduletype", "1"));
            // The order matters: 8017Z and 8017D come first, then "15" before "13" and "Z", so
            // 8015Z gets 7 channels and 8018Z gets 10.
            if (id == "8017Z") io.module.aiCh = (short)(single ? 20 : 10);
            else if (id == "8017D") io.module.aiCh = (short)(single ? 16 : 8);
            else if (id.IndexOf("15") >= 0) io.module.aiCh = 7;
            else if (id.IndexOf("13") >= 0) io.module.aiCh = 4;
            else if (id.IndexOf("Z") >= 0) io.module.aiCh = 10;
            else io.module.aiCh = 8;
            io.isOffline = Array.IndexOf(args, "--offline") >= 0;
            io.isRemote = Array.IndexOf(args, "--remote") >= 0;
            io.slotLocate = int.Parse(Option(args, "--slot", "-1"));
            io.ifDebug = Array.IndexOf(args, "--debug") >= 0 ? 1 : 0;
            Utility.UseLanguage = Option(args, "--language", "English");

            string type = "08";
            // Default type code when no --type is given: 20 for 13/15, 0F for 18/19 and 0D for IDs
            // with C; --type replaces it and is read as hex.
            if (id.IndexOf("13") >= 0 || id.IndexOf("15") >= 0) type = "20";
            else if (id.IndexOf("18") >= 0 || id.IndexOf("19") >= 0) type = "0F";
            else if (id.IndexOf("C") >= 0) type = "0D";
            // Multi-type modules keep a type code per channel, which I8KModule.Read uses in place
            // of TT.
            bool multiType = id == "8017Z" || id == "8017D" || id.IndexOf("18Z") >= 0 || id == "8018P" ||
                id.IndexOf("19") >= 0 || id.IndexOf("15") >= 0 || io.module.moduleType == 2;
            // 8017Z and 8017D always get 20 channel arrays, so the device is large enough for
            // single-ended mode whichever mode it starts in.
            io.device = new I8KModule(Convert.ToByte(Option(args, "--type", type), 16), id == "8017Z" || id == "8017D" ? 20 : io.module.aiCh, multiType);
            io.device.singleEnded = single;
            // InvariantCulture makes "27.5" parse the same under any system culture.
            io.device.cjc = float.Parse(Option(args, "--cjc", "25"), CultureInfo.InvariantCulture);
            string[] inputs = Option(args, "--inputs", string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Values beyond the device's channel count are dropped; channels without a value read
            // 0.
            for (int i = 0; i < inputs.Length && i < io.device.input.Length; i++)
                io.device.input[i] = float.Parse(inputs[i], CultureInfo.InvariantCulture);

            short tt = 0, ff = 0;
            CmdDebug Cmd = new CmdDebug("Get8KConfig");
            // TT and FF are read back through the protocol call, so the CIO holds what the module
            // reports, as after a real search.
            i8KProtocol.Get8KConfig(io, ref Cmd, io.slotLocate, ref tt, ref ff);
            io.TT = tt;
            io.FF = ff;
            return io;
        }
    }
}
