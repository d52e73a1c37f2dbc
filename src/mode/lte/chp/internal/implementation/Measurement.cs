namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Chp.Internal
{
    using System.Collections.Generic;
    using System.Linq;
    using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFSigAn.Resources;

    /// <summary>
    /// The LTE CHP measurement.
    /// </summary>
    internal class Measurement : BaseMeasurement
    {
        /// <summary>
        /// The measurement attributes needed for the data capture operation
        /// </summary>
        private static readonly AttributeTag[] AttributesForDataCaptureConfiguration = new AttributeTag[]
        {
            AttributeTag.LteSignal_RfAttenuation,
            AttributeTag.LteSignal_MechanicalAttenuation,
            AttributeTag.LteSignal_ReferenceLevel,
            AttributeTag.LteSignal_Frequency,
            AttributeTag.LteSignal_ReferenceLevelHeadroom,
            AttributeTag.LteSignal_FrequencyHeadroom,
            AttributeTag.LteSignal_BandwidthHeadroom,
            AttributeTag.LteSignal_DownconverterBandwidth,
            AttributeTag.LteSignal_Bandwidth,
            AttributeTag.LteSignal_RxChannel,
            AttributeTag.LteSignal_DeviceChannel,
            AttributeTag.LteSignal_clockSource,
            AttributeTag.LteSignal_External10MhzClockType,
            AttributeTag.LteSignal_LeakageRejection,
            AttributeTag.LteSignal_DataRate,
            AttributeTag.LteSignal_RecordLength,
            AttributeTag.LteSignal_MaximumTime,
            AttributeTag.LteSignal_ReferenceTrigger,
            AttributeTag.LteSignal_ExportedStartTrigger,
            AttributeTag.LteSignal_StartTriggerDelay,
            AttributeTag.LteSignal_ReferenceTriggerDelay,
            AttributeTag.LteSignal_TriggerMinimumQuietTime,
            AttributeTag.LteSignal_IqPowerEdgeTriggerLevel,
            AttributeTag.LteSignal_IqPowerEdgeTriggerLevelType,
            AttributeTag.LteSignal_IqPowerEdgeTriggerSlope,
            AttributeTag.LteSignal_DigitalEdgeTriggerSource,
            AttributeTag.LteSignal_DigitalEdgeTriggerEdge,
            AttributeTag.LteSignal_ExportedReferenceTrigger,
            AttributeTag.LteSignal_AveragingEnabled,
            AttributeTag.LteSignal_PowerLevelType
        };

        /// <summary>
        /// The measurement settings panel instance.
        /// </summary>
        private readonly IMeasurementSettingsPanel settingsPanel;

        /// <summary>
        /// The measurement enabled attribute tag
        /// </summary>
        private readonly string measurementEnabledTag = AttributeTag.LteSignal_Chp_MeasurementEnabled.ToString();

        /// <summary>
        /// The measurement enabled attribute
        /// </summary>
        private IDriverAttribute measurementEnabledAttribute;

        /// <summary>
        /// The default visible traces
        /// </summary>
        private IEnumerable<ITrace> defaultVisibleTraces;

        /// <summary>
        /// The primary results tags
        /// </summary>
        private readonly IEnumerable<string> primaryResultsTags = new List<string>
        {
            AttributeTag.LteSignal_Chp_TotalAggregatedPower.ToString()
        };

        /// <summary>
        /// Set by CreateResults. Until that runs, PrimaryResultsAttributes returns null.
        /// </summary>
        private IEnumerable<IDriverAttribute> primaryResults;

        /// <summary>
        /// Initializes a new instance of the Measurement class.
        /// </summary>
        /// <param name="modeAttributes">The mode attributes.</param>
        /// <param name="modeMarkerCollection">The mode marker collection.</param>
        public Measurement(IEnumerable<IDriverAttribute> modeAttributes, IMarkerCollection modeMarkerCollection)
            : base(modeAttributes, modeMarkerCollection)
        {
            // Created once per measurement, and SettingsPanel always returns this same instance.
            this.settingsPanel = new SettingsPanel();
        }

        /// <summary>
        /// Gets the name of the measurement.
        /// </summary>
        public static string MeasurementName
        {
            // Static so MeasurementFactory can read it before any measurement exists.
            get { return Strings.ChannelPower; }
        }

        /// <summary>
        /// Gets the measurement enabled attribute identifier.
        /// </summary>
        public static int MeasurementEnabledAttributeIdentifier
        {
            // MeasurementAttributes passes this identifier to the measurement enabled attribute,
            // so the factory's identifier and that attribute always match.
            get { return (int)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.AttributeIdentifiers.LteSignalChpMeasurementEnabledAttribute; }
        }

        /// <summary>
        /// Gets the name of the measurement
        /// </summary>
        public override string Name
        {
            get { return MeasurementName; }
        }

        /// <summary>
        /// Gets the measurement's short name
        /// </summary>
        public override string ShortName
        {
            get { return Strings.CHP; }
        }

        /// <summary>
        /// Gets a value indicating whether this measurement supports composite measurements.
        /// </summary>
        public override bool SupportsCompositeMeasurement
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the measurement enabled attribute.
        /// </summary>
        public override IDriverAttribute MeasurementEnabledAttribute
        {
            // Null until CreateAttributes has run.
            get { return this.measurementEnabledAttribute; }
        }

        /// <summary>
        /// Gets the measurement-specific settings panel.
        /// </summary>
        public override IMeasurementSettingsPanel SettingsPanel
        {
            get { return this.settingsPanel; }
        }

        /// <summary>
        /// Gets the measurement ChP traces
        /// </summary>
        public override IEnumerable<ITrace> DefaultVisibleTraces
        {
            // Null until CreateTraces has run. After that, every trace it created is visible by
            // default.
            get { return this.defaultVisibleTraces; }
        }

        /// <summary>
        /// Gets the measurement primary results attributes. At least one is required.
        /// </summary>
        public override IEnumerable<IDriverAttribute> PrimaryResultsAttributes
        {
            // The base contract needs at least one entry; primaryResultsTags supplies exactly one.
            get { return this.primaryResults; }
        }

        /// <summary>
        /// Creates the actual attributes the measurement requires
        /// </summary>
        /// <returns>The list of attributes created by the measurement.</returns>
        public override IEnumerable<IDriverAttribute> CreateAttributes()
        {
            var attributes = MeasurementAttributes.CreateMeasurementAttributes();

            // Cached so MeasurementEnabledAttribute returns the very instance in the returned
            // list. Calling CreateAttributes again replaces it with the attribute from the new
            // list.
            this.measurementEnabledAttribute = AttributeUtility.GetAttributeFromTag(attributes, this.measurementEnabledTag);

            return attributes;
        }

        /// <summary>
        /// Gets the measurement attributes tags for the data capture configuration
        /// </summary>
        /// <returns>
        /// The list of attributes tags.
        /// </returns>
        public override IEnumerable<string> GetDataCaptureConfigurationAttributesTag()
        {
            // Select is deferred, so the tag strings are rebuilt each time the result is
            // enumerated.
            return AttributesForDataCaptureConfiguration.Select(x => x.ToString());
        }

        /// <summary> Creates the measurement results. </summary>
        /// <returns>The results list.</returns>
        public override IEnumerable<IDriverAttribute> CreateResults()
        {
            var results = MeasurementResults.CreateMeasurementResults();

            // ToArray runs the tag lookups once here rather than on every enumeration of
            // PrimaryResultsAttributes. Entries keep the order of primaryResultsTags.
            this.primaryResults = (from resultsTag in this.primaryResultsTags
                                   select AttributeUtility.GetAttributeFromTag(results, resultsTag)).ToArray();

            return results;
        }

        /// <summary>
        /// Creates the results formatter.
        /// </summary>
        /// <returns>The results formatter.</returns>
        public override IMeasurementResultsFormatter CreateResultsFormatter()
        {
            return new MeasurementResultsFormatter();
        }

        /// <summary>
        /// Creates the repeated attributes collections
        /// </summary>
        /// <returns>The list of repeated attributes collections.</returns>
        public override IEnumerable<IRepeatedAttributesCollection> CreateAttributeCollections()
        {
            // This measurement has no repeated attribute collections; callers get an empty
            // sequence, never null.
            return Enumerable.Empty<IRepeatedAttributesCollection>();
        }

        /// <summary>
        /// Creates the results repeated attributes collections
        /// </summary>
        /// <returns>The list of repeated result attributes collections.</returns>
        public override IEnumerable<IRepeatedAttributesCollection> CreateResultCollections()
        {
            return MeasurementResultsCollections.CreateResultsCollections();
        }

        /// <summary>
        /// Creates the traces of the measurement
        /// </summary>
        /// <param name="modeAttributes">The mode attributes.</param>
        /// <param name="measurementResultCollections">The measurement result collections.</param>
        /// <param name="markerCollection">The marker collection.</param>
        /// <returns>The list of traces created by the mode.</returns>
        public override IEnumerable<ITrace> CreateTraces(IEnumerable<IDriverAttribute> modeAttributes, IEnumerable<IRepeatedAttributesCollection> measurementResultCollections, IMarkerCollection markerCollection)
        {
            var traces = MeasurementTraces.CreateMeasurementTraces(modeAttributes, measurementResultCollections, markerCollection);

            // The same List instance is stored and returned, so DefaultVisibleTraces and the
            // caller see the same trace objects.
            this.defaultVisibleTraces = traces;

            return traces;
        }
    }
}
