// Stands in for ZXing.Net.Mobile's MobileBarcodeScanningOptions: the scanner settings the scan page sets.
using System.Collections.Generic;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool? TryHarder { get; set; }

        public int InitialDelayBeforeAnalyzingFrames { get; set; }

        public int DelayBetweenContinuousScans { get; set; }

        public int DelayBetweenAnalyzingFrames { get; set; }

        public bool? AutoRotate { get; set; }

        public List<BarcodeFormat> PossibleFormats { get; set; }
    }
}
