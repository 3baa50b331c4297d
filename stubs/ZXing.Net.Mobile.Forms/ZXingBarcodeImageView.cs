// Stands in for ZXing.Net.Mobile.Forms' ZXingBarcodeImageView: ZXing.Net encodes the value, SkiaSharp draws it into the image source.
using System.IO;
using SkiaSharp;
using Xamarin.Forms;
using ZXing.Common;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingBarcodeImageView : Image
    {
        public static readonly BindableProperty BarcodeFormatProperty = BindableProperty.Create(
            nameof(BarcodeFormat), typeof(BarcodeFormat), typeof(ZXingBarcodeImageView), BarcodeFormat.QR_CODE, propertyChanged: OnBarcodeChanged);

        public static readonly BindableProperty BarcodeValueProperty = BindableProperty.Create(
            nameof(BarcodeValue), typeof(string), typeof(ZXingBarcodeImageView), null, propertyChanged: OnBarcodeChanged);

        public static readonly BindableProperty BarcodeOptionsProperty = BindableProperty.Create(
            nameof(BarcodeOptions), typeof(EncodingOptions), typeof(ZXingBarcodeImageView), new EncodingOptions(), propertyChanged: OnBarcodeChanged);

        public BarcodeFormat BarcodeFormat
        {
            get => (BarcodeFormat)GetValue(BarcodeFormatProperty);
            set => SetValue(BarcodeFormatProperty, value);
        }

        public string BarcodeValue
        {
            get => (string)GetValue(BarcodeValueProperty);
            set => SetValue(BarcodeValueProperty, value);
        }

        public EncodingOptions BarcodeOptions
        {
            get => (EncodingOptions)GetValue(BarcodeOptionsProperty);
            set => SetValue(BarcodeOptionsProperty, value);
        }

        private static void OnBarcodeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ZXingBarcodeImageView)bindable).Regenerate();
        }

        private void Regenerate()
        {
            if (string.IsNullOrEmpty(BarcodeValue))
            {
                Source = null;
                return;
            }

            var matrix = new BarcodeWriterGeneric { Format = BarcodeFormat, Options = BarcodeOptions }.Encode(BarcodeValue);

            byte[] png;
            using (var bitmap = new SKBitmap(matrix.Width, matrix.Height))
            {
                bitmap.Erase(SKColors.White);
                for (var y = 0; y < matrix.Height; y++)
                {
                    for (var x = 0; x < matrix.Width; x++)
                    {
                        if (matrix[x, y])
                        {
                            bitmap.SetPixel(x, y, SKColors.Black);
                        }
                    }
                }

                using (var data = bitmap.Encode(SKEncodedImageFormat.Png, 100))
                {
                    png = data.ToArray();
                }
            }

            Source = ImageSource.FromStream(() => new MemoryStream(png));
        }
    }
}
