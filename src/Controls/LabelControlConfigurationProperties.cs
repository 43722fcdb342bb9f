/*
 * Holds a label's formatting settings: horizontal and vertical alignment, plus corner radius and
 * border thickness. Each of the last two is stored as a string and also exposed as a typed WPF
 * value parsed from that string. The typed setters only write the string form and raise a change
 * for both names, so the string is the single stored state.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BoardBaseClasses;
using System.Windows;
using BoardSharedStructures;
using BoardUtilities;
using System.Linq.Expressions;

namespace BoardToolbox.Controls
{
    [Serializable]
    public class LabelControlConfigurationProperties : ValueControlConfigurationProperties
    {
        HorizontalAlignment _halignment;
        VerticalAlignment _valignment;
        string _cornerRadius = "0,0,0,0";
        string _borderThick = "1,1,1,1";

        /// <summary>
        /// Designer serialization pattern: Caption, inherited from the base, is written only when
        /// it holds text, so an empty caption is left out of the saved form.
        /// </summary>
        public bool ShouldSerializeCaption()
        {
            return !string.IsNullOrEmpty(Caption);
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]

        [IsFormattingSetting]
        public HorizontalAlignment HAlignment
        {
            get
            {
                return _halignment;
            }
            set
            {
                _halignment = value;
                NotifyPropertyChanged("HAlignment");
            }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public VerticalAlignment VAlignment
        {
            get
            {
                return _valignment;
            }
            set
            {
                _valignment = value;
                NotifyPropertyChanged("VAlignment");
            }
        }
       
        /// <summary>
        /// DefaultValue matches the field's initial "0,0,0,0", so the designer skips writing an
        /// unchanged radius.
        /// </summary>
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.DefaultValue("0,0,0,0")]
        public string CornerRadiusString
        {
            get
            {
                return _cornerRadius;
            }
            set
            {
                _cornerRadius = value;
                NotifyPropertyChanged("CornerRadiusString");
            }
        }

        /// <summary>
        /// Hidden typed view over CornerRadiusString; it has no field of its own.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CornerRadius CornerRadius
        {
            get
            {
                // An empty string, or text the converter rejects such as "abc", falls through to a
                // zero radius instead of throwing, so a bad saved value still renders. "5" gives a
                // uniform radius of 5.
                if (!string.IsNullOrEmpty(CornerRadiusString))
                {
                    try
                    {
                        return (CornerRadius)new CornerRadiusConverter().ConvertFromInvariantString(CornerRadiusString);
                    }
                    catch { }
                }
                return new CornerRadius(0);
            }
            set
            {
                // Stores only the string form; the getter parses it back on each read, and both
                // property names are notified so bindings on either one refresh.
                CornerRadiusString = value.ToString();
                NotifyPropertyChanged("CornerRadius");
            }
        }

        /// <summary>
        /// Same default-matching rule as CornerRadiusString, here for "1,1,1,1".
        /// </summary>
        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.DefaultValue("1,1,1,1")]
        public string BorderThickString
        {
            get
            {
                return _borderThick;
            }
            set
            {
                _borderThick = value;
                NotifyPropertyChanged("BorderThickString");
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Thickness BorderThick
        {
            get
            {
                // Parsing failures and empty text fall back to a uniform thickness of 1, which
                // matches the string default rather than zero.
                if (!string.IsNullOrEmpty(BorderThickString))
                {
                    try
                    {
                        return (Thickness)new ThicknessConverter().ConvertFromInvariantString(BorderThickString);
                    }
                    catch { }
                }
                return new Thickness(1);
            }
            set
            {
                BorderThickString = value.ToString();
                NotifyPropertyChanged("BorderThick");
            }
        }
    }
}
