/*
 * Tuner control configuration. It sets defaults: the entity name is shown and the size is 250 by
 * 25. It also keeps a lazily created element list that serves as the pager's element source and
 * raises property-change notifications for bindings.
 */
using BoardSharedStructures;
using BoardSharedStructures.BoardBaseClasses;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace BoardToolbox.Controls
{
    [Serializable]
    public class TunerControlConfigurationProperties : AbstractPagerControlConfigurationProperties
    {
        public TunerControlConfigurationProperties()
            : base()
        {
            this.ShowEntityName = true;
            this.Width = 250;
            this.Height = 25;
        }

        /// <summary>
        /// The error flag turns any compile-time use into a build error; the getter always returns
        /// null, and the setter ignores the value and only raises changes for this property and
        /// IsUsingBasedOn.
        /// </summary>
        [Obsolete("BasedOn disabilitata, in futuro ci sara' il trigger su change", true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string BasedOnCubeName
        {
            get { return null; }
            set  {  this.NotifyPropertyChanged("BasedOnCubeName");  this.NotifyPropertyChanged("IsUsingBasedOn");  }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public override int SelectedEntityIdx
        {
            get { return base.SelectedEntityIdx; }
            set { base.SelectedEntityIdx = value; }
        }

        /// <summary>
        /// Lets callers announce a ClientFilters change, since no setter in this class raises it.
        /// </summary>
        public void NotiyNewClientFilters()
        {
            NotifyPropertyChanged("ClientFilters");
        }

        public override IEnumerable GetElementsList()
        {
            return this.Elements;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ElementToDisplay> Elements
        {
            get
            {
                // The list is created on first read and a null assigned by the setter is replaced
                // on the next read, so readers never get null; lazy creation raises no
                // notification.
                if (this._elements == null)
                {
                    this._elements = new List<ElementToDisplay>();
                }
                return this._elements;
            }
            set
            {
                this._elements = value;
                NotifyPropertyChanged("Elements");
            }
        }
        private List<ElementToDisplay> _elements = null;
    }
}
