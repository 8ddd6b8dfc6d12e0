/*
 * Gives DatePicker a nullable date by swapping Format. While NullableDate is null, Format holds
 * NullText in quotes, so the picker shows that text, and the real format waits in dateFormat.
 * ShowDate does the swap at construction and whenever NullableDate or NullText change.
 */
using System;
using Xamarin.Forms;

namespace ValtaRen.Core.Controls
{
    /// <summary>
    /// A DatePicker whose NullableDate may be null; NullText is shown until a date is picked. Leaving the picker counts
    /// as picking the shown date, so that today's date (no Date change) can be picked.
    /// </summary>
    public class NullableDatePicker : DatePicker
    {
        public static readonly BindableProperty NullableDateProperty =
            BindableProperty.Create(nameof(NullableDate), typeof(DateTime?), typeof(NullableDatePicker), null, BindingMode.TwoWay);

        public static readonly BindableProperty NullTextProperty =
            BindableProperty.Create(nameof(NullText), typeof(string), typeof(NullableDatePicker), "");

        public static readonly BindableProperty AlignRightProperty =
            BindableProperty.Create(nameof(AlignRight), typeof(bool), typeof(NullableDatePicker), false);

        string dateFormat;
        /// <summary>
        /// True while Format holds NullFormat, that is, while the null text is on screen;
        /// dateFormat then keeps the format to restore.
        /// </summary>
        bool nullShown;

        public NullableDatePicker()
        {
            // A picked date becomes NullableDate, which through OnPropertyChanged runs ShowDate
            // and puts the real format back.
            DateSelected += (sender, e) => NullableDate = e.NewDate;
            Unfocused += (sender, e) => NullableDate = Date;
            ShowDate();
        }

        public DateTime? NullableDate
        {
            get => (DateTime?)GetValue(NullableDateProperty);
            set => SetValue(NullableDateProperty, value);
        }

        public string NullText
        {
            get => (string)GetValue(NullTextProperty);
            set => SetValue(NullTextProperty, value);
        }

        public bool AlignRight
        {
            get => (bool)GetValue(AlignRightProperty);
            set => SetValue(AlignRightProperty, value);
        }

        /// <summary>
        /// Quotes make the date format print the text literally: NullText "Date" gives the format
        /// "'Date'".
        /// </summary>
        string NullFormat => "'" + NullText + "'";

        // Keeps a binding on Format (a plain SetValue would drop it).
        void SetFormat(string format) => ((IElementController)this).SetValueFromRenderer(FormatProperty, format);

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // A Format set from outside while the null text shows is saved for later, and the null
            // format is put back. The Format != NullFormat test stops SetFormat(NullFormat) from
            // entering this branch again.
            if (propertyName == FormatProperty.PropertyName && nullShown && Format != NullFormat)
            {
                dateFormat = Format;
                SetFormat(NullFormat);
            }
            else if (propertyName == NullableDateProperty.PropertyName || propertyName == NullTextProperty.PropertyName)
                ShowDate();
        }

        void ShowDate()
        {
            if (NullableDate == null)
            {
                // Only the first switch to null saves Format; on later calls Format already holds
                // NullFormat and would overwrite the saved format.
                if (!nullShown)
                    dateFormat = Format;
                nullShown = true;
                SetFormat(NullFormat);
            }
            else
            {
                Date = NullableDate.Value;
                if (nullShown)
                {
                    nullShown = false;
                    SetFormat(dateFormat);
                }
            }
        }
    }
}
