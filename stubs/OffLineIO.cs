// Stand-in for the DCON Utility host's OffLineIO: the offline configuration that the host keeps for each slot.
using System.Collections;

namespace LANNOTRA
{
    public class OffLineIO
    {
        public static Hashtable singleEndedSlots = new Hashtable();

        public static void ChangeSingle_DifferentConfigCmd(CIO io, bool singleEnded)
        {
            singleEndedSlots[io.slotLocate] = singleEnded;
        }
    }
}
