// Stand-in for the host program's plug-in interface: the command the host calls with its viewer.
using Actify.XView3D;

namespace Actify.SpinFirePro.Interop.DispatchInterfaces
{
    public interface IPlugIn
    {
        void Run(XView xview);
    }
}
