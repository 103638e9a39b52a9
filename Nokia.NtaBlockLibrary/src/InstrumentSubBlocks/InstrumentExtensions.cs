namespace Nokia.NtaBlockLibrary.InstrumentSubBlocks
{
    // The instrument extensions that carry no settings of their own: each only tells its type.
    public class InstrumentRetrigger : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.InstrumentRetrigger; }
        }
    }

    public class FftTXAnalyser : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.FftTXAnalyser; }
        }
    }

    public class RXArbFile : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.RXArbFile; }
        }
    }

    public class RXCW : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.RXCW; }
        }
    }

    public class TXPolarMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.TXPolarMeasure; }
        }
    }

    public class GsmRXLevelMeasure : GsmMeasurement
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.GsmRXLevelMeasure; }
        }
    }

    public class GsmRXLoopBERMeasure : GsmMeasurement
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.GsmRXLoopBERMeasure; }
        }
    }

    public class GsmRXLoopBLERMeasure : GsmMeasurement
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.GsmRXLoopBLERMeasure; }
        }
    }

    public class GsmTXEvmMeasure : GsmMeasurement
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.GsmTXEvmMeasure; }
        }
    }

    public class GsmTXOrfsMeasure : GsmMeasurement
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.GsmTXOrfsMeasure; }
        }
    }

    public class GsmTXPferMeasure : GsmMeasurement
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.GsmTXPferMeasure; }
        }
    }

    public class GsmTXPvtMeasure : GsmMeasurement
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.GsmTXPvtMeasure; }
        }
    }

    public class WcdmaRXLevelMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.WcdmaRXLevelMeasure; }
        }
    }

    public class WcdmaRXLoopBERMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.WcdmaRXLoopBERMeasure; }
        }
    }

    public class WcdmaTXEvmMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.WcdmaTXEvmMeasure; }
        }
    }

    public class WcdmaTXILPCMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.WcdmaTXILPCMeasure; }
        }
    }

    public class WcdmaTXObwMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.WcdmaTXObwMeasure; }
        }
    }

    public class WcdmaTXOutputPowerMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.WcdmaTXOutputPowerMeasure; }
        }
    }

    public class WcdmaTXSemMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.WcdmaTXSemMeasure; }
        }
    }

    public class TdscdmaTXAclrMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.TdscdmaTXAclrMeasure; }
        }
    }

    public class TdscdmaTXEvmMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.TdscdmaTXEvmMeasure; }
        }
    }

    public class TdscdmaTXObwMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.TdscdmaTXObwMeasure; }
        }
    }

    public class TdscdmaTXSemMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.TdscdmaTXSemMeasure; }
        }
    }

    public class TdscdmaTXTimeMaskMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.TdscdmaTXTimeMaskMeasure; }
        }
    }

    public class LteRXLevelMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.LteRXLevelMeasure; }
        }
    }

    public class LteRXThroughputMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.LteRXThroughputMeasure; }
        }
    }

    public class LteTXAclrMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.LteTXAclrMeasure; }
        }
    }

    public class LteTXEvmMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.LteTXEvmMeasure; }
        }
    }

    public class LteTXObwMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.LteTXObwMeasure; }
        }
    }

    public class LteTXSemMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.LteTXSemMeasure; }
        }
    }

    public class LteTXTimeMaskMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.LteTXTimeMaskMeasure; }
        }
    }

    public class Cdma2kTXAcprMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.Cdma2kTXAcprMeasure; }
        }
    }

    public class Cdma2kTXEvmMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.Cdma2kTXEvmMeasure; }
        }
    }

    public class Cdma2kTXObwMeasure : InstrumentExtension
    {
        public override InstrumentExtensionType InstrumentExtentionType
        {
            get { return InstrumentExtensionType.Cdma2kTXObwMeasure; }
        }
    }
}
