// Stand-in for the DCON Utility host's AIProtocol: the analog input calls of the dialog and its controls,
// here on the in-memory I8KModule that the CIO leads to.
namespace LANNOTRA
{
    public class AIProtocol
    {
        public static short Get17ZSingleEnded(CIO io, ref CmdDebug Cmd, ref byte mode)
        {
            I8KModule m = Cmd.Reach(io, "single-ended mode");
            if (m == null) return -1;
            mode = (byte)(m.singleEnded ? 1 : 0);
            return Cmd.Answer("single-ended mode", mode.ToString());
        }
        public static short GetAI(CIO io, ref CmdDebug Cmd, float[] values, short[] hex, ref short dataFormat)
        {
            I8KModule m = Cmd.Reach(io, "all channels");
            if (m == null) return -1;
            string answered = string.Empty;
            for (int i = 0; i < values.Length && i < m.input.Length; i++)
            {
                values[i] = m.Read(i, out hex[i]);
                answered += " " + values[i];
            }
            dataFormat = (short)(m.FF & 0x03);
            return Cmd.Answer("all channels", answered);
        }
        public static short GetChannelTypeCode(CIO io, ref CmdDebug Cmd, byte[] codes)
        {
            I8KModule m = Cmd.Reach(io, "channel type codes");
            if (m == null) return -1;
            for (int i = 0; i < codes.Length && i < m.typeCode.Length; i++) codes[i] = m.typeCode[i];
            return Cmd.Answer("channel type codes", System.BitConverter.ToString(codes));
        }
        public static short SetChannelTypeCode(CIO io, ref CmdDebug Cmd, int ch, byte code)
        {
            string asked = "CH" + ch + " type code " + Utility.Hex(code, 2);
            I8KModule m = Cmd.Reach(io, asked);
            if (m == null) return -1;
            m.typeCode[ch] = code;
            return Cmd.Answer(asked, "OK");
        }
        public static short GetChannelEnable(CIO io, ref CmdDebug Cmd, byte[] enable)
        {
            I8KModule m = Cmd.Reach(io, "channel enable");
            if (m == null) return -1;
            for (int i = 0; i < enable.Length && i < m.enable.Length; i++) enable[i] = (byte)(m.enable[i] ? 1 : 0);
            return Cmd.Answer("channel enable", System.BitConverter.ToString(enable));
        }
        public static short SetChannelEnable(CIO io, ref CmdDebug Cmd, byte[] enable)
        {
            string asked = "channel enable " + System.BitConverter.ToString(enable);
            I8KModule m = Cmd.Reach(io, asked);
            if (m == null) return -1;
            for (int i = 0; i < enable.Length && i < m.enable.Length; i++) m.enable[i] = enable[i] != 0;
            return Cmd.Answer(asked, "OK");
        }
        public static short GetCJC(CIO io, ref CmdDebug Cmd, ref float temper)
        {
            I8KModule m = Cmd.Reach(io, "CJC temperature");
            if (m == null) return -1;
            temper = m.cjc;
            return Cmd.Answer("CJC temperature", temper.ToString());
        }
        public static short GetTemperOffset(CIO io, ref CmdDebug Cmd, float[] offsets)
        {
            I8KModule m = Cmd.Reach(io, "temperature offsets");
            if (m == null) return -1;
            string answered = string.Empty;
            for (int i = 0; i < offsets.Length && i < m.offset.Length; i++)
            {
                offsets[i] = m.offset[i];
                answered += " " + offsets[i];
            }
            return Cmd.Answer("temperature offsets", answered);
        }
        public static short SetTemperOffset(CIO io, ref CmdDebug Cmd, int ch, float offset)
        {
            string asked = "CH" + ch + " temperature offset " + offset;
            I8KModule m = Cmd.Reach(io, asked);
            if (m == null) return -1;
            m.offset[ch] = offset;
            return Cmd.Answer(asked, "OK");
        }
    }
}
