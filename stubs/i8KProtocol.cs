// Stand-in for the DCON Utility host's i8KProtocol: reads and writes an I-8000 module's type code and
// configuration byte, here on the in-memory I8KModule that the CIO leads to.
namespace LANNOTRA
{
    public class i8KProtocol
    {
        public static short Get8KConfig(CIO io, ref CmdDebug Cmd, int slot, ref short TT, ref short FF)
        {
            string asked = "type code and configuration, slot " + slot;
            I8KModule m = Cmd.Reach(io, asked);
            if (m == null) return -1;
            TT = m.TT;
            FF = m.FF;
            return Cmd.Answer(asked, "TT=" + Utility.Hex(TT, 2) + " FF=" + Utility.Hex(FF, 2));
        }
        public static short Set8KConfig(CIO io, ref CmdDebug Cmd, int slot, short TT, short FF)
        {
            string asked = "TT=" + Utility.Hex(TT, 2) + " FF=" + Utility.Hex(FF, 2) + ", slot " + slot;
            I8KModule m = Cmd.Reach(io, asked);
            if (m == null) return -1;
            m.TT = TT;
            m.FF = FF;
            return Cmd.Answer(asked, "OK");
        }
    }
}
