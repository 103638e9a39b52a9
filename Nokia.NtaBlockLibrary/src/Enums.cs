using System;

namespace Nokia.NtaBlockLibrary
{
    /// <summary>
    /// The kinds of sub blocks.
    /// </summary>
    public enum SubBlockType
    {
        AudioMultipleMicMeasureRequest,
        AudioMultipleMicMeasureResponse,
        CallRequest,
        Cdma2kRXFerRequest,
        Cdma2kRXFerResponse,
        Cdma2kTXAlignRequest,
        Cdma2kTXDacResponse,
        Cdma2kTXDbmResponse,
        EndCallRequest,
        EndCallResponse,
        FMRadioRXAudioLoopRequest,
        FMRadioRXAudioLoopResponse,
        FMRadioRXAudioMeasureRequest,
        FMRadioRXAudioMeasureResponse,
        FMRadioRXRFTriggerRequest,
        FMRadioRXRFTriggerResponse,
        FMRadioRXRssiRequest,
        FMRadioRXRssiResponse,
        FMRadioTXDacRequest,
        FMRadioTXDacResponse,
        FTCAdjustRequest,
        GsmRXSyncResponse,
        LtefddRXBlerRequest,
        LtefddRXBlerResponse,
        LtefddTXAlignRequest,
        LtetddRXBlerRequest,
        LtetddRXBlerResponse,
        ProximityRawMeasureResponse,
        ProximityUnitMeasureRequest,
        ProximityUnitMeasureResponse,
        RfCalibrationValuesLoadResponse,
        RfCalibrationValuesStoreResponse,
        RfInformRequest,
        RfInformResponse,
        RfInitRequest,
        RfInitResponse,
        RfStopResponse,
        TdScdmaRXAlignResponse,
        TdScdmaRXBerResponse,
        TdscdmaTXAlignResponse
    }

    /// <summary>
    /// The kinds of instrument extensions.
    /// </summary>
    public enum InstrumentExtensionType
    {
        AudioCWSignal,
        AudioThdMeasure,
        Cdma2kRXFerMeasure,
        Cdma2kRXLevelMeasure,
        InstrumentIgnore,
        InstrumentOnly,
        InstrumentSetTriggerMode,
        InstrumentSetupTxPowerFilter,
        Route,
        TXPowerMeasure,
        TdscdmaRXBerMeasure,
        TdscdmaRXLevelMeasure,
        TdscdmaTXCLPCMeasure,
        WcdmaTXAclrMeasure,
        InstrumentRetrigger,
        FftTXAnalyser,
        RXArbFile,
        RXCW,
        TXPolarMeasure,
        GsmRXLevelMeasure,
        GsmRXLoopBERMeasure,
        GsmRXLoopBLERMeasure,
        GsmTXEvmMeasure,
        GsmTXOrfsMeasure,
        GsmTXPferMeasure,
        GsmTXPvtMeasure,
        WcdmaRXLevelMeasure,
        WcdmaRXLoopBERMeasure,
        WcdmaTXEvmMeasure,
        WcdmaTXILPCMeasure,
        WcdmaTXObwMeasure,
        WcdmaTXOutputPowerMeasure,
        WcdmaTXSemMeasure,
        TdscdmaTXAclrMeasure,
        TdscdmaTXEvmMeasure,
        TdscdmaTXObwMeasure,
        TdscdmaTXSemMeasure,
        TdscdmaTXTimeMaskMeasure,
        LteRXLevelMeasure,
        LteRXThroughputMeasure,
        LteTXAclrMeasure,
        LteTXEvmMeasure,
        LteTXObwMeasure,
        LteTXSemMeasure,
        LteTXTimeMaskMeasure,
        Cdma2kTXAcprMeasure,
        Cdma2kTXEvmMeasure,
        Cdma2kTXObwMeasure
    }

    /// <summary>
    /// The radio systems.
    /// </summary>
    public enum RFMode
    {
        GSM,
        WCDMA,
        TDSCDMA,
        LTE,
        CDMA2K
    }

    /// <summary>
    /// The RF path of a radio system.
    /// </summary>
    public enum RfPath
    {
        MainPath,
        DiversityPath
    }

    /// <summary>
    /// RF signal path: 0 main path, 1 diversity path.
    /// </summary>
    public enum RFSignalPath
    {
        MainPath = 0,
        DiversityPath = 1
    }

    /// <summary>
    /// LTE bands: 0 = band I, 1 = band II, ...; FDD bands 1 to 32, TDD bands 33 to 41.
    /// </summary>
    public enum LteBand
    {
        Band1 = 0,
        Band2 = 1,
        Band3 = 2,
        Band4 = 3,
        Band5 = 4,
        Band6 = 5,
        Band7 = 6,
        Band8 = 7,
        Band9 = 8,
        Band10 = 9,
        Band11 = 10,
        Band12 = 11,
        Band13 = 12,
        Band14 = 13,
        Band15 = 14,
        Band16 = 15,
        Band17 = 16,
        Band18 = 17,
        Band19 = 18,
        Band20 = 19,
        Band21 = 20,
        Band22 = 21,
        Band23 = 22,
        Band24 = 23,
        Band25 = 24,
        Band26 = 25,
        Band27 = 26,
        Band28 = 27,
        Band29 = 28,
        Band30 = 29,
        Band31 = 30,
        Band32 = 31,
        Band33 = 32,
        Band34 = 33,
        Band35 = 34,
        Band36 = 35,
        Band37 = 36,
        Band38 = 37,
        Band39 = 38,
        Band40 = 39,
        Band41 = 40
    }

    /// <summary>
    /// TD-SCDMA bands: 0 = band I ... 5 = band VI.
    /// </summary>
    public enum TdScdmaBand
    {
        BandI = 0,
        BandII = 1,
        BandIII = 2,
        BandIV = 3,
        BandV = 4,
        BandVI = 5
    }

    /// <summary>
    /// CDMA2000 band classes (band class 17 is not listed).
    /// </summary>
    public enum Cdma2kBand
    {
        CDMA2K_0 = 0,
        CDMA2K_1 = 1,
        CDMA2K_2 = 2,
        CDMA2K_3 = 3,
        CDMA2K_4 = 4,
        CDMA2K_5 = 5,
        CDMA2K_6 = 6,
        CDMA2K_7 = 7,
        CDMA2K_8 = 8,
        CDMA2K_9 = 9,
        CDMA2K_10 = 10,
        CDMA2K_11 = 11,
        CDMA2K_12 = 12,
        CDMA2K_13 = 13,
        CDMA2K_14 = 14,
        CDMA2K_15 = 15,
        CDMA2K_16 = 16,
        CDMA2K_18 = 18,
        CDMA2K_19 = 19,
        CDMA2K_20 = 20,
        CDMA2K_21 = 21
    }

    /// <summary>
    /// Source of the FM radio antenna.
    /// </summary>
    public enum FMRadioRFSource
    {
        Headset,
        Internal
    }

    /// <summary>
    /// FM radio mode: TEST_NTA_FM_RADIO_MODE_AUTO, _MONO or _STEREO.
    /// </summary>
    public enum FMRadioMode
    {
        AUTO,
        MONO,
        STEREO
    }

    /// <summary>
    /// Logical channel ID of an energy management ADC line.
    /// </summary>
    public enum EmAdcLogicalChannel
    {
        BatteryVoltage,
        BatteryTemperature,
        BatterySize,
        ChargerVoltage,
        ChargerCurrent
    }

    /// <summary>
    /// Input audio channel bitmap: bit 0 ref mic, 1 headset mic, 2 error mic, 3 AUX mic 1, 4 AUX mic 2.
    /// </summary>
    [Flags]
    public enum AudioInputChannel
    {
        None = 0,
        RefMic = 1,
        HeadsetMic = 2,
        ErrorMic = 4,
        AuxMic1 = 8,
        AuxMic2 = 16
    }

    /// <summary>
    /// Output audio channel bitmap: bit 0 earpiece, 1 IHF L, 2 IHF R, 3 XEAR L, 4 XEAR R, 5 hearing aid coil.
    /// </summary>
    [Flags]
    public enum AudioOutputChannel
    {
        None = 0,
        Earpiece = 1,
        IhfLeft = 2,
        IhfRight = 4,
        XearLeft = 8,
        XearRight = 16,
        HearingAidCoil = 32
    }

    /// <summary>
    /// Proximity calibration point: TEST_NTA_SENSOR_PROXIMITY_REFLECTOR_ON = 1, _OFF = 2.
    /// </summary>
    public enum ProxCalibPointType
    {
        REFLECTOR_ON = 1,
        REFLECTOR_OFF = 2
    }

    /// <summary>
    /// Test segments of the TD-SCDMA closed loop power control measurement.
    /// </summary>
    public enum TestSegmentList
    {
        AB,
        BC,
        CD,
        DE,
        EF,
        FG,
        GH
    }
}
