/*
 * A bindable item with an id, a name, an IsNotSingle flag and a QR code string. Only QrCodeString
 * raises change notifications through SetField, so changes to the other properties after binding
 * raise no update.
 */
using App.Platform.ViewModels;
namespace Member.Base.ViewModels.Views
{
    public class ItemQrCodeViewModel : ExtendedBindableObject
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public bool IsNotSingle { get; set; }

        private string _qrCodeString;

        public string QrCodeString
        {
            get
            {
                return _qrCodeString;
            }
            set
            {
                SetField(ref _qrCodeString, value, nameof(QrCodeString));
            }
        }
    }
}
