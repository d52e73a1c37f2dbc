namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin
{
    /// <summary>
    /// The LTE CHP averaging types.
    /// </summary>
    public enum LteSignalChpAveragingType
    {
        Rms = 0,
        Log = 1,
        Scalar = 2,
        Max = 3,
        Min = 4
    }
}
