/*
 * Serializable member of an entity with its index, code, description and active flag. DisplayText
 * is fixed at construction from the chosen display mode.
 */
using System;
using BoardSharedStructures;
using BoardUtilities;
using System.Runtime.Serialization;

namespace BoardToolbox.Controls
{
    [DataContract(Namespace = "http://boardlab.com/Schemas/")]
    public class TransitEntityMember
    {
        [DataMember]
        public Int32 Idx { get; set; }
        [DataMember]
        public String Code { get; set; }
        [DataMember]
        public String Desc { get; set; }
        [DataMember]
        public String DisplayText { get; set; }
        [DataMember]
        public DisplayEnum DisplayMode { get; set; }
        [DataMember]
        public Boolean IsActive { get; set; }

        /// <summary>
        /// Parameterless constructor leaves every field at its default, DisplayText included.
        /// </summary>
        public TransitEntityMember() { }

        public TransitEntityMember(Element e, DisplayEnum displayMode, Boolean isActive)
        {
            Idx = e.Idx;
            Code = e.Code;
            Desc = e.Description;
            this.IsActive = isActive;
            this.DisplayMode = displayMode;

            // Description mode shows only Desc and Code mode only Code. Any other mode shows both,
            // so code "IT" with description "Italy" gives "IT Italy".
            if (DisplayMode == DisplayEnum.Description)
                DisplayText = Desc;
            else if (DisplayMode == DisplayEnum.Code)
                DisplayText = Code;
            else
                DisplayText = Code + " " + Desc;
        }
    }
}
