/*
 * Defines messenger payloads for data views. DXMessage carries the sender's Guid, set once in its
 * constructor. ScrollDXMessage adds the sender's row and column index lists, its offsets and its
 * vertical scroll bar visibility. The data view receiver compares SenderId and ByColIdx before
 * matching the sender's scroll bar space.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace BoardToolbox.Controls.DXGrid
{
    public abstract class DXMessage
    {
        public Guid SenderId { get; private set; }

        protected DXMessage(Guid senderId)
        {
            SenderId = senderId;
        }
    }

    public class ScrollDXMessage : DXMessage
    {
        public List<int> ByRowIdx { get; private set; }
        public List<int> ByColIdx { get; private set; }
        public double VOffset { get; private set; }
        public double HOffset { get; private set; }

        public Visibility VerticalScrollBarVisibility { get; private set; }

        public ScrollDXMessage(Guid senderId, List<int> byRowIdx, List<int> byColIdx, double hOffset, double vOffset, Visibility verticalScrollBarVisibility) : base(senderId)
        {
            ByRowIdx = byRowIdx;
            ByColIdx = byColIdx;
            HOffset = hOffset;
            VOffset = vOffset;
            VerticalScrollBarVisibility = verticalScrollBarVisibility;
        }
    }
}
