// Stand-in for the I-8000 series analog input module itself: a plain in-memory device that the CIO leads to.
// It holds what a real module holds; the protocol stand-ins (i8KProtocol, AIProtocol) read and write it.
using System;

namespace LANNOTRA
{
    public class I8KModule
    {
        public short TT = 0;
        public short FF = 0;
        public bool multiType = false;
        public bool singleEnded = false;
        public byte[] typeCode;
        public bool[] enable;
        public float[] input;
        public float[] offset;
        public float cjc = 25;

        public I8KModule(byte typeCode, int channels, bool multiType)
        {
            TT = typeCode;
            this.multiType = multiType;
            this.typeCode = new byte[channels];
            enable = new bool[channels];
            input = new float[channels];
            offset = new float[channels];
            for (int i = 0; i < channels; i++)
            {
                this.typeCode[i] = typeCode;
                enable[i] = true;
            }
        }
        static bool IsTemperature(byte code)
        {
            return (code >= 0x0E && code <= 0x19) || (code >= 0x20 && code <= 0x2F) || (code >= 0x80 && code <= 0x85);
        }
        // the channel's reading in the data format of FF bits 0-1; count is its 16-bit 2's complement of full scale
        public float Read(int ch, out short count)
        {
            byte code = multiType ? typeCode[ch] : (byte)TT;
            float value = input[ch] + (IsTemperature(code) ? offset[ch] : 0);
            float ratio = Var.gsRangeFull[code] > 0 ? value / Var.gsRangeFull[code] : 0;
            count = (short)Math.Max(-32768, Math.Min(32767, Math.Round(ratio * 32767)));
            switch (FF & 0x03)
            {
                case 1:
                    return ratio * 100;
                case 2:
                    return count;
                default:
                    return value;
            }
        }
    }
}
