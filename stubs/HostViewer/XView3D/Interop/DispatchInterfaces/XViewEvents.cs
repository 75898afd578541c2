// Stand-in for the host viewer's interop: the delegate types of the viewer's events.
using Actify.XView3D;

namespace Actify.XView3D.Interop.DispatchInterfaces
{
    public delegate void XViewEvents_ActiveFrameChangedEventHandler(int frameID, int oldFrameID);

    public delegate void XViewEvents_FrameRemovedFromSceneEventHandler(int objID);

    public delegate void XViewEvents_ReferenceFrameChangedEventHandler(int objID);

    public delegate void XViewEvents_UpdatePartEventHandler(int objID);

    public delegate void XViewEvents_UpdatePartElementEventHandler(string InstanceGuid, int elementId);

    public delegate void XViewEvents_RemovedNodeEventHandler(string InstanceGuid, int elementId);

    public delegate void XViewEvents_PickedEventHandler(ISF_Node part, ISF_Node element, SF_Point point, SF_Vector normal);
}
