// Stands in for ZXing.Net.Mobile.Forms' ZXingScannerView: no camera here, a result arrives only through RaiseScanResult.
using System.Windows.Input;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public MobileBarcodeScanningOptions Options { get; set; }

        public ICommand ScanResultCommand { get; set; }

        public bool IsScanning { get; set; }

        public bool IsAnalyzing { get; set; }

        public Result Result { get; set; }

        /// <summary>
        /// What the camera does with a decoded frame: while scanning and analyzing, a code of one
        /// of the wanted formats becomes the Result, raises OnScanResult, then runs ScanResultCommand.
        /// </summary>
        public void RaiseScanResult(Result result)
        {
            if (!IsScanning || !IsAnalyzing)
            {
                return;
            }

            var formats = Options?.PossibleFormats;
            if (formats != null && formats.Count > 0 && !formats.Contains(result.BarcodeFormat))
            {
                return;
            }

            Result = result;
            OnScanResult?.Invoke(result);

            if (ScanResultCommand != null && ScanResultCommand.CanExecute(result))
            {
                ScanResultCommand.Execute(result);
            }
        }
    }
}
