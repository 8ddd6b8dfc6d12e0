/*
 * Holds one guarantee's display data, copied from a Garanty model, for binding in the guarantee
 * list. Either constructor goes through InitGuaranteeBindable, and the two-argument form sets
 * EndCardLabel first. Only IsSelected raises change notifications; the other properties raise none
 * when set. DynamicHeight is derived from IsSelected.
 */
using System;

using Xamarin.Forms;
using ValtaRen.Core.Model;

namespace ValtaRen.Core.Template
{
    public class GuaranteeBindable : BindableObject
    {
        public GuaranteeViewCell Cell { get; set; }

        /// <summary>
        /// Both constructors call InitGuaranteeBindable, so this initial value is always
        /// overwritten by the model's value.
        /// </summary>
        public string ValidityDate { get; set; } = String.Empty;

        public GuaranteeBindable(Garanty garanty, string endCardLabel)
        {
            InitGuaranteeBindable(garanty, endCardLabel);
        }

        public GuaranteeBindable(Garanty garanty)
        {
            InitGuaranteeBindable(garanty);
        }

        /// <summary>
        /// The one-argument overload leaves EndCardLabel untouched, so it stays null on a new
        /// instance built without one.
        /// </summary>
        public void InitGuaranteeBindable(Garanty garanty, string endCardLabel)
        {
            EndCardLabel = endCardLabel;
            InitGuaranteeBindable(garanty);
        }

        /// <summary>
        /// A null garanty throws on the first read. IsSelected is assigned last, so its
        /// PropertyChanged fires after all other fields are copied.
        /// </summary>
        public void InitGuaranteeBindable(Garanty garanty)
        {
            IdBeneficiary = garanty.IdBeneficiary;
            Code = garanty.Code;
            Label = garanty.Label;
            Description = garanty.Description;
            Complement = garanty.Complement;
            CoverLabel = garanty.CoverLabel;
            CoverRate = garanty.CoverRate;
            ValidityDate = garanty.ValidityDate;
            ShowValidityDate = garanty.ShowValidityDate;
            IsSelected = garanty.IsSelected;
        }

        public int IdBeneficiary { get; set; }
        public string Code { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public string CoverRate { get; set; }
        public string CoverLabel { get; set; }
        public string Complement { get; set; }
        public bool ShowValidityDate { get; set; }
        public string EndCardLabel { get; set; }

        bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Returns 200 when not selected and 30 when selected. Setting IsSelected notifies only
        /// IsSelected, so bindings to this value are not told it changed.
        /// </summary>
        public Double DynamicHeight
        {
            get
            {
                if (!IsSelected)
                    return 200;
                return 30;
            }
        }

        /// <summary>
        /// Null fields print as empty text, since string concatenation treats null as empty.
        /// </summary>
        public override string ToString()
        {
            return "==== Guarantee Bindable ====\n" +
                    "Label : " + Label + "\n" +
                    "CoverLabel : " + CoverLabel + "\n" +
                    "Complement : " + Complement + "\n" +
                    "Description : " + Description + "\n" +
                    "ValidityDate : " + ValidityDate + "\n" +
                    "CoverRate : " + CoverRate + "\n" +
                    "IdBeneficiary : " + IdBeneficiary + "\n" +
                    "Code : " + Code + "\n" +
                    "ShowValidityDate : " + ShowValidityDate + "\n" +
                    "IsSelected : " + IsSelected + "\n" +
                    "EndCardLabel : " + EndCardLabel + "\n";
        }
    }
}
