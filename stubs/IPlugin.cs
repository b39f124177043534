// Stand-in for the DCON Utility host's plug-in interface: the host calls Execute on the plug-in it loads.
namespace LANNOTRA
{
    public interface IPlugin
    {
        void Execute(CIO io, bool ifOffline);
    }
}
