// Stand-in for the DCON Utility host's CIO: what the host knows of one I/O module after its search,
// and what leads the protocol stand-ins to the module (the in-memory I8KModule, see I8KModule.cs).
namespace LANNOTRA
{
    public class CModule
    {
        public string ID = string.Empty;
        public string Firmware = string.Empty;
        public int moduleType = 1;
        public short aiCh = 0;
        public short diCh = 0;
        public short doCh = 0;
    }

    public class CIO
    {
        public CModule module = new CModule();
        public short TT = 0;
        public short FF = 0;
        public bool isRemote = false;
        public bool isOffline = false;
        public int slotLocate = -1;
        public int ifDebug = 0;
        public I8KModule device = null;
    }
}
