// Stand-in for the DCON Utility host's CmdDebug: carries the name of a protocol call into the event log,
// where each call reports what was asked and what the module answered.
namespace LANNOTRA
{
    public class CmdDebug
    {
        public string name;

        public CmdDebug(string name)
        {
            this.name = name;
        }
        internal I8KModule Reach(CIO io, string asked)
        {
            if (io == null || io.device == null)
            {
                EventCenter.ConfigEvent(3, name, asked + " : no module answers");
                return null;
            }
            return io.device;
        }
        internal short Answer(string asked, string answered)
        {
            EventCenter.ConfigEvent(0, name, asked + " : " + answered);
            return 0;
        }
    }
}
