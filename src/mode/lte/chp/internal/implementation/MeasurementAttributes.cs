/*
 * Builds the fresh set of configurable attributes for the LTE channel power measurement, and
 * Measurement.CreateAttributes returns it as that measurement's settings. Every entry comes from
 * AttributeFactory with read-write access, automatic update, a plugin identifier, the {
 * "LTESignal", 0 } dictionary, a display name, a tag and the shared "Channel Power" folder.
 * Entries are tied together only by tag strings and identifiers. The RBW and sweep time checkers
 * name their Auto toggles' tags, the measurement-enabled entry carries the trace-enabled
 * identifier, and Measurement and MeasurementTraces find entries by tag.
 */
namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Chp.Internal
{
    using System.Collections.Generic;
    using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    /// <summary> Defines the LTE CHP measurement attributes </summary>
    internal static class MeasurementAttributes
    {
        /// <summary> The user-friendly name of the measurement used for error reporting </summary>
        private const string MeasurementFolder = "Channel Power";

        /// <summary> Adds the attributes to the collection.</summary>
        /// <returns>The list of attributes created by this measurement.</returns>
        public static IEnumerable<IDriverAttribute> CreateMeasurementAttributes()
        {
            // Measurement.CreateAttributes searches this list by tag for the measurement-enabled
            // entry and keeps it as MeasurementEnabledAttribute, so that entry must stay in the
            // list with its tag unchanged.
            var attributes = new List<IDriverAttribute>();

            // Besides its own identifier from Measurement, this entry receives the identifier of
            // the trace-enabled attribute added near the end of the list, which links the two.
            // MeasurementTraces reads both tags to decide when the CHP trace is available.
            attributes.Add(AttributeFactory.CreateMeasurementEnabledAttribute(
                AttributeAccess.ReadWrite,
                UpdateBehavior.Automatic,
                Measurement.MeasurementEnabledAttributeIdentifier,
                (int)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.AttributeIdentifiers.LteSignalChpTraceEnabledAttribute,
                new Dictionary<string, int> { { "LTESignal", 0 } },
                true,
                false,
                Measurement.MeasurementName,
                AttributeTag.LteSignal_Chp_MeasurementEnabled.ToString(),
                MeasurementFolder,
                new DefaultStateChecker(),
                false));

            // Integration bandwidth Type
            attributes.Add(AttributeFactory.CreateEnumAttribute<long>(
                AttributeAccess.ReadWrite,
                UpdateBehavior.Automatic,
                (int)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.AttributeIdentifiers.LteSignalChpIntegrationBandwidthTypeAttribute,
                new Dictionary<string, int> { { "LTESignal", 0 } },
                true,
                false,
                "Integration Bandwidth Type",
                AttributeTag.LteSignal_Chp_IntegrationBandwidthType.ToString(),
                MeasurementFolder,
                new DefaultStateChecker(),
                new Dictionary<long, string>
                {
                    { 0, "Signal Bandwidth" },
                    { 1, "Channel Bandwidth" }
                },
                (long)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.LteSignalChpIntegrationBandwidthType.SignalBandwidth,
                true,
                false));

            // RBWStateChecker on the next attribute is built with this attribute's tag, so
            // renaming this tag breaks the link between the Auto RBW toggle and the RBW value.
            attributes.Add(AttributeFactory.CreateBooleanEnumAttribute(
                AttributeAccess.ReadWrite,
                UpdateBehavior.Automatic,
                (int)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.AttributeIdentifiers.LteSignalChpAutoResolutionBandwidthEnabledAttribute,
                new Dictionary<string, int> { { "LTESignal", 0 } },
                true,
                false,
                "Auto RBW",
                AttributeTag.LteSignal_Chp_ResolutionBandwidthAuto.ToString(),
                MeasurementFolder,
                new DefaultStateChecker(),
                true,
                true));

            // RBW defaults to 30000.0 Hz (30 kHz) and is shown through FrequencyFormatter. The
            // range checker starts at 1.0 Hz with no upper limit, so for example 0.5 Hz falls
            // outside the range.
            attributes.Add(AttributeFactory.CreateDoubleAttribute(
                AttributeAccess.ReadWrite,
                UpdateBehavior.Automatic,
                (int)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.AttributeIdentifiers.LteSignalChpResolutionBandwidthAttribute,
                new Dictionary<string, int> { { "LTESignal", 0 } },
                true,
                false,
                "RBW",
                AttributeTag.LteSignal_Chp_ResolutionBandwidth.ToString(),
                MeasurementFolder,
                new RBWStateChecker(AttributeTag.LteSignal_Chp_ResolutionBandwidthAuto.ToString()),
                30000.0,
                new DefaultMetricUnitsChecker(Units.Hertz),
                new DefaultDoubleRangeChecker(1.0, double.PositiveInfinity),
                new FrequencyFormatter(),
                true));

            // Keys 0 to 2 only map stored values to display labels. The default comes from the
            // plugin enum value FftBased rather than from a literal key.
            attributes.Add(AttributeFactory.CreateEnumAttribute<long>(
                AttributeAccess.ReadWrite,
                UpdateBehavior.Automatic,
                (int)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.AttributeIdentifiers.LteSignalChpResolutionBandwidthFilterTypeAttribute,
                new Dictionary<string, int> { { "LTESignal", 0 } },
                true,
                false,
                "RBW Filter Type",
                AttributeTag.LteSignal_Chp_ResolutionBandwidthFilterType.ToString(),
                MeasurementFolder,
                new DefaultStateChecker(),
                new Dictionary<long, string>
                {
                    { 0, "FFT Based" },
                    { 1, "Gaussian" },
                    { 2, "Flat" },
                },
                (long)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.LteSignalChpResolutionBandwidthFilterType.FftBased,
                true,
                false));

            // SweepTimeStateChecker on the following attribute is built with this tag, so this
            // toggle and the sweep time value stay paired through the tag string.
            attributes.Add(AttributeFactory.CreateBooleanEnumAttribute(
                AttributeAccess.ReadWrite,
                UpdateBehavior.Automatic,
                (int)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.AttributeIdentifiers.LteSignalChpSweepTimeAutoEnabledAttribute,
                new Dictionary<string, int> { { "LTESignal", 0 } },
                true,
                false,
                "Auto Sweep Time",
                AttributeTag.LteSignal_Chp_SweepTimeAuto.ToString(),
                MeasurementFolder,
                new DefaultStateChecker(),
                true,
                true));

            // Sweep time defaults to 1.0E-3 s, which is 1 ms. The lower bound is double.Epsilon,
            // the smallest positive double, so zero falls outside the range while any positive
            // duration falls inside it.
            attributes.Add(AttributeFactory.CreateDoubleAttribute(
                AttributeAccess.ReadWrite,
                UpdateBehavior.Automatic,
                (int)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.AttributeIdentifiers.LteSignalChpSweepTimeAttribute,
                new Dictionary<string, int> { { "LTESignal", 0 } },
                true,
                false,
                "Sweep Time",
                AttributeTag.LteSignal_Chp_SweepTime.ToString(),
                MeasurementFolder,
                new SweepTimeStateChecker(AttributeTag.LteSignal_Chp_SweepTimeAuto.ToString()),
                1.0E-3,
                new DefaultMetricUnitsChecker(Units.Seconds),
                new DefaultDoubleRangeChecker(double.Epsilon, double.PositiveInfinity),
                new SecondsFormatter(),
                true));

            // This per-measurement averaging switch has its own tag,
            // LteSignal_Chp_AveragingEnabled. That tag differs from LteSignal_AveragingEnabled,
            // which Measurement lists among the data capture configuration tags.
            attributes.Add(AttributeFactory.CreateBooleanEnumAttribute(
                AttributeAccess.ReadWrite,
                UpdateBehavior.Automatic,
                (int)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.AttributeIdentifiers.LteSignalChpAveragingEnabledAttribute,
                new Dictionary<string, int> { { "LTESignal", 0 } },
                true,
                false,
                "Averaging Enabled",
                AttributeTag.LteSignal_Chp_AveragingEnabled.ToString(),
                MeasurementFolder,
                new DefaultStateChecker(),
                false,
                true));

            // The count defaults to 10. The range of 1 to int.MaxValue puts zero and negative
            // counts outside the range.
            attributes.Add(AttributeFactory.CreateIntegerAttribute(
                AttributeAccess.ReadWrite,
                UpdateBehavior.Automatic,
                (int)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.AttributeIdentifiers.LteSignalChpAveragingCountAttribute,
                new Dictionary<string, int> { { "LTESignal", 0 } },
                true,
                false,
                "Averaging Count",
                AttributeTag.LteSignal_Chp_AveragingCount.ToString(),
                MeasurementFolder,
                new DefaultStateChecker(),
                10,
                new DefaultMetricUnitsChecker(Units.None),
                new DefaultIntegerRangeChecker(1, int.MaxValue),
                true));

            // The five averaging types use keys 0 to 4 for display. The default comes from the
            // plugin enum value Rms.
            attributes.Add(AttributeFactory.CreateEnumAttribute<long>(
                AttributeAccess.ReadWrite,
                UpdateBehavior.Automatic,
                (int)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.AttributeIdentifiers.LteSignalChpAveragingTypeAttribute,
                new Dictionary<string, int> { { "LTESignal", 0 } },
                true,
                false,
                "Averaging Type",
                AttributeTag.LteSignal_Chp_AveragingType.ToString(),
                MeasurementFolder,
                new DefaultStateChecker(),
                new Dictionary<long, string>
                {
                    { 0, "RMS" },
                    { 1, "Log" },
                    { 2, "Scalar" },
                    { 3, "Max" },
                    { 4, "Min" }
                },
                (long)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.LteSignalChpAveragingType.Rms,
                true,
                false));

            // Unlike its neighbours, this default is the literal 0L, which the map labels "RF
            // Center Frequency". A change to the plugin enum would not carry over to this default.
            attributes.Add(AttributeFactory.CreateEnumAttribute<long>(
                 AttributeAccess.ReadWrite,
                 UpdateBehavior.Automatic,
                 (int)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.AttributeIdentifiers.LteSignalChpAmplitudeCorrectionTypeAttribute,
                 new Dictionary<string, int> { { "LTESignal", 0 } },
                 true,
                 false,
                 "Amplitude Correction Type",
                 AttributeTag.LteSignal_Chp_AmplitudeCorrectionType.ToString(),
                 MeasurementFolder,
                 new DefaultStateChecker(),
                 new Dictionary<long, string>
                 {
                     { 0, "RF Center Frequency" },
                     { 1, "Spectrum Frequency Bin" }
                 },
                 0L,
                 true,
                 false));

            // MeasurementTraces and its MeasurementTraceStateChecker look up this attribute by
            // tag. Its identifier is also passed to the measurement-enabled attribute at the top
            // of the list, so both tag and identifier must stay in step with those uses.
            attributes.Add(AttributeFactory.CreateBooleanAttribute(
                AttributeAccess.ReadWrite,
                UpdateBehavior.Automatic,
                (int)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.AttributeIdentifiers.LteSignalChpTraceEnabledAttribute,
                new Dictionary<string, int> { { "LTESignal", 0 } },
                true,
                false,
                "All Traces Enabled",
                AttributeTag.LteSignal_Chp_TraceEnabled.ToString(),
                MeasurementFolder,
                new DefaultStateChecker(),
                true,
                true));

            // The thread count defaults to 1 and must lie between 1 and 10, so a value of 12 is
            // outside the range. The default is given as the long 1L, while the range checker
            // takes int bounds.
            attributes.Add(AttributeFactory.CreateIntegerAttribute(
                AttributeAccess.ReadWrite,
                UpdateBehavior.Automatic,
                (int)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.AttributeIdentifiers.LteSignalChpNumberOfAnalysisThreadsAttribute,
                new Dictionary<string, int> { { "LTESignal", 0 } },
                true,
                false,
                "Number of Analysis Threads",
                AttributeTag.LteSignal_Chp_NumberOfAnalysisThreads.ToString(),
                MeasurementFolder,
                new DefaultStateChecker(),
                1L,
                new DefaultMetricUnitsChecker(Units.None),
                new DefaultIntegerRangeChecker(1, 10),
                true));

            // A new list is built on every call, and callers see it only as
            // IEnumerable<IDriverAttribute>.
            return attributes;
        }
    }
}
