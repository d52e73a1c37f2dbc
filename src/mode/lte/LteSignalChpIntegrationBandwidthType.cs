namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin
{
    /// <summary>
    /// The LTE CHP integration bandwidth types.
    /// </summary>
    public enum LteSignalChpIntegrationBandwidthType
    {
        SignalBandwidth = 0,
        ChannelBandwidth = 1
    }
}
