/*
 * Decides whether a screen's layout can run on the service by walking its controls in order. A
 * control fails when its stored metadata has no ConfigurationProperties, and an image control
 * always fails. The walk stops at the first failure and reports that control's id.
 */
using System;
using BoardToolbox.Controls;

namespace BoardToolbox
{
    public class iOSCanExecuteLayoutVisitor : IiOSControlVisitor
    {
        private Boolean _canExecuteLayoutOnService = false;
        private Guid _offendingControl;
        private readonly iOSScreenItem _item;

        public iOSCanExecuteLayoutVisitor(iOSScreenItem item)
        {
            _item = item;
        }
        /// <summary>
        /// Resets the result before each run, so an instance can be reused; a screen with no
        /// controls yields (true, Guid.Empty).
        /// </summary>
        public Tuple<Boolean, Guid> Visit()
        {
            _offendingControl = Guid.Empty;
            _canExecuteLayoutOnService = true;
            Visit(_item.Screen);

            return new Tuple<Boolean, Guid>(_canExecuteLayoutOnService, _offendingControl);
        }
        public void Visit(iOSScreen iOSScreen)
        {
            foreach (var c in iOSScreen.Controls)
            {
                CheckBaseControl(c);
                c.Accept(this);

                if (!_canExecuteLayoutOnService) break;
                
            }
        }
        private void CheckBaseControl(iOSControl control)
        {
            // GetControlMetadata adds an empty entry to the item for any id it has not seen, so
            // this check also grows the item's metadata table.
            if (_item.GetControlMetadata(control.ID).ConfigurationProperties == null)
            {
                _offendingControl = control.ID;
                _canExecuteLayoutOnService = false;
            }
        }

        public void Visit(iOSSelector selector)
        {
            ///Nothing to do
        }

        public void Visit(iOSLabel label)
        {
            ///Nothing to do
        }
        public void Visit(iOSDataView dataView)
        {
            ///Nothing to do
        }

        public void Visit(iOSImage iOSImage)
        {
            _offendingControl = iOSImage.ID;
            _canExecuteLayoutOnService = false;
        }


        public void Visit(iOSChart iOSChart)
        {
            ///Nothing to do
        }
    }
}
