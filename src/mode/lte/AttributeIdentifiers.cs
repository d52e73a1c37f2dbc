/*
 * Numbers the driver identifiers of the channel power attributes: the first member is fixed at 1
 * and each later member takes the next integer, so the total aggregated power identifier is 14.
 * Inserting or reordering members renumbers every member after that point.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin
{
    /// <summary>
    /// The driver identifiers of the LTE CHP attributes.
    /// </summary>
    public enum AttributeIdentifiers
    {
        LteSignalChpMeasurementEnabledAttribute = 1,
        LteSignalChpIntegrationBandwidthTypeAttribute,
        LteSignalChpAutoResolutionBandwidthEnabledAttribute,
        LteSignalChpResolutionBandwidthAttribute,
        LteSignalChpResolutionBandwidthFilterTypeAttribute,
        LteSignalChpSweepTimeAutoEnabledAttribute,
        LteSignalChpSweepTimeAttribute,
        LteSignalChpAveragingEnabledAttribute,
        LteSignalChpAveragingCountAttribute,
        LteSignalChpAveragingTypeAttribute,
        LteSignalChpAmplitudeCorrectionTypeAttribute,
        LteSignalChpTraceEnabledAttribute,
        LteSignalChpNumberOfAnalysisThreadsAttribute,
        LteSignalChpTotalAggregatedPowerAttribute
    }
}
