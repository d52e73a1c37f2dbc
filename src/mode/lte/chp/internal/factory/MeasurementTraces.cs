namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Chp.Internal
{
    using System.Collections.Generic;
    using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFSigAn.Resources;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    /// <summary>
    /// Holds method pertaining to the measurement traces of the LTE CHP
    /// </summary>
    internal sealed class MeasurementTraces
    {
        /// <summary>
        /// The full measurement enabled attribute tag
        /// </summary>
        private static readonly string MeasurementEnabledTag = AttributeTag.LteSignal_Chp_MeasurementEnabled.ToString();

        /// <summary>
        /// The full measured trace enabled attribute tag
        /// </summary>
        private static readonly string MeasurementTraceEnabledTag = AttributeTag.LteSignal_Chp_TraceEnabled.ToString();

        /// <summary>
        /// Read once from the resource strings when the class is first used, not on every call.
        /// </summary>
        private static readonly string TraceLabel = Strings.TraceLabel;

        /// <summary>
        /// Creates the measurement traces.
        /// </summary>
        /// <param name="modeAttributes">The mode attributes.</param>
        /// <param name="modeRepeatedAttributesCollections">The mode repeated attributes collections.</param>
        /// <param name="modeMarkerCollection">The mode marker collection.</param>
        /// <returns>The list of traces.</returns>
        public static IEnumerable<ITrace> CreateMeasurementTraces(
            IEnumerable<IDriverAttribute> modeAttributes,
            IEnumerable<IRepeatedAttributesCollection> modeRepeatedAttributesCollections,
            IMarkerCollection modeMarkerCollection)
        {
            // Only one trace is built: the CHP spectrum trace.
            var traces = new List<ITrace>();
            AttributeUtility.GetRepeatedAttributesCollectionFromIndexTag(modeRepeatedAttributesCollections, AttributeTag.LteSignal_Chp_IndexIdentifier.ToString());

            // Availability of this trace is tied to both the measurement enabled and trace enabled
            // attributes, which are looked up by tag in the mode attributes.
            traces.Add(
                TraceFactory.CreateChPTrace(
                    CreateSpectrumAttribute(),
                    AttributeUtility.GetAttributeFromTag(modeAttributes, AttributeTag.LteSignal_Spectrum_Mode.ToString()),
                    AttributeUtility.GetAttributeFromTag(modeAttributes, AttributeTag.LteSignal_Spectrum_FrequencyStep.ToString()),
                    CreateAttributesDeterminingTraceAvailability(modeAttributes),
                    false,
                    modeMarkerCollection,
                    -1,
                    TraceLabel,
                    ConfigurationLexicon.CHPTrace));

            return traces;
        }

        /// <summary>
        /// Creates the spectrum attribute.
        /// </summary>
        /// <returns>The spectrum attribute of the measurement.</returns>
        private static IDriverAttribute CreateSpectrumAttribute()
        {
            // Read-only spectrum attribute in dBm, fetched through
            // StaticModeOperations.FetchChpSpectrum. MeasurementTraceStateChecker gets the same
            // two tags used for trace availability, so a change to one must be made in both
            // places.
            return AttributeFactory.CreateFloatSpectrumAttribute(
                AttributeAccess.Read,
                UpdateBehavior.Automatic,
                0,
                new Dictionary<string, int>
                {
                    {
                        "LTESignal", 0
                    },
                    {
                        "LTEResult", 0
                    }
                },
                true,
                "CHP Trace",
                AttributeTag.LteSignal_Chp_Trace.ToString(),
                string.Empty,
                new MeasurementTraceStateChecker(MeasurementEnabledTag, MeasurementTraceEnabledTag),
                StaticModeOperations.FetchChpSpectrum,
                new DefaultMetricUnitsChecker(Units.DecibelMilliwatts));
        }

        /// <summary> Returns the list of attributes that are part of the measurement settings.</summary>
        /// <param name="modeAttributes">The driver attributes.</param>
        /// <returns>The list of attributes.</returns>
        private static IEnumerable<IDriverAttribute> CreateAttributesDeterminingTraceAvailability(IEnumerable<IDriverAttribute> modeAttributes)
        {
            // Measurement enabled comes first, then trace enabled; both must exist among the mode
            // attributes under these tags.
            return new List<IDriverAttribute>
            {
                AttributeUtility.GetAttributeFromTag(modeAttributes, MeasurementEnabledTag),
                AttributeUtility.GetAttributeFromTag(modeAttributes, MeasurementTraceEnabledTag)
            };
        }
    }
}
