/*
 * Contact and location record for a map marker. It can be turned into a Google Maps Pin, and it
 * offers address and phone strings ready for display. GetPinForMap copies the position and label
 * onto a new Pin and stores the tag on both objects. The computed properties combine the nullable
 * address and phone fields without changing them.
 */
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;


namespace ValtaRen.Core.Controls
{
    public class RenvefenPin
    {

        public string Id { get; set; }
        public string Tag { get; set; }
        public Position Position { get; set; }
        public string Label { get; set; }
        public string Job { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Location { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string OfficeNumber { get; set; }
        public string MobileNumber { get; set; }



        #region Methodes

        public Pin GetPinForMap(string tag)
        {
            Pin pin = new Pin();
            pin.Position = Position;
            // Address and Location are joined with a space even when one is null, so a null
            // Address with Location "X" gives " X".
            pin.Address = Address + " " + Location;
            pin.Label = Label;
            pin.Tag = tag;
            // The record keeps the same tag as the Pin it produced; each call overwrites the
            // previous tag.
            Tag = tag;

            return pin;
        }

        public string LocationComplete
        {
            get
            {
                // Both parts are required: a postal code without a city yields an empty string
                // rather than half a location.
                if (PostalCode == null || City == null) return "";
                return PostalCode + " " + City; 
            }
        }

        public string AdressComplete
        {
            get
            {
                // A missing line is skipped along with its separator, so Address "A" and Address3
                // "C" give "A C"; all three null give an empty string.
                return  (Address != null ? Address : "")  + (Address2 != null ? " " + Address2 : "") + (Address3 != null ? " " + Address3 : "");
            }
        }
        
        public bool ExisteNumTelephone
        {
            get
            {
                return !string.IsNullOrWhiteSpace(MobileNumber) || !string.IsNullOrWhiteSpace(OfficeNumber);
            }
        }


        public string PhoneNumberToDisplayFirst
        {
            get
            {
                // The office number takes priority. This check uses IsNullOrEmpty, so a
                // whitespace-only office number is still returned, whereas ExisteNumTelephone
                // tests IsNullOrWhiteSpace.
                if (!string.IsNullOrEmpty(OfficeNumber)) return OfficeNumber;
                if (!string.IsNullOrEmpty(MobileNumber)) return MobileNumber;
                return string.Empty;
            }
        }
        
        public string PhoneNumberToDisplaySecond
        {
            get
            {
                // The mobile number goes second only when both numbers exist, because the first
                // slot already shows the office number.
                if (!string.IsNullOrEmpty(MobileNumber) && !string.IsNullOrEmpty(OfficeNumber))
                    return MobileNumber;
                return string.Empty;
            }
        }

        public bool SecondLinePhoneNumberVisible
        {
            get
            {
                return !string.IsNullOrWhiteSpace(MobileNumber) && !string.IsNullOrWhiteSpace(OfficeNumber);
            }
        }
        

        public bool ExisteCoordonnees()
        {
            return true;
        }

        public bool ExisteAdresse()
        {
            // True when either the combined address or Location contains non-blank text.
            return !(string.IsNullOrWhiteSpace(AdressComplete) && string.IsNullOrWhiteSpace(Location));
        }

        public bool IsContactValide()
        {
            // ExisteCoordonnees returns true without any check, so every pin counts as a valid
            // contact.
            return ExisteCoordonnees();
        }

        #endregion

    }
}
