/*
 * Declares two contracts: GetMedia takes a host description, a capsule path, a Guid and a
 * destination folder, and GetOriginalObject maps a master control to a CompositeContainerBase.
 */
using System;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    public interface  ISilverlightServerInterface
    {
        void GetMedia(HostDescription hostDescription, string capsulePath, Guid guid, string destinationFolder);
    }

    public interface ICompositeContainerTypeGetter
    {
        CompositeContainerBase  GetOriginalObject(BoardToolboxControlWithLayout masterControl);
    }
}
