namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin
{
    /// <summary>
    /// The LTE CHP RBW filter types.
    /// </summary>
    public enum LteSignalChpResolutionBandwidthFilterType
    {
        FftBased = 0,
        Gaussian = 1,
        Flat = 2
    }
}
