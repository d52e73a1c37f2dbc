namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Chp.Internal
{
    using System.Collections.Generic;
    using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    /// <summary>
    /// Defines the measurement results attributes
    /// </summary>
    internal sealed class MeasurementResults
    {
        /// <summary> The user-friendly name of the measurement used for error reporting </summary>
        private static readonly string MeasurementFolder = "Channel Power";

        /// <summary>
        /// The full measurement enabled attribute tag
        /// </summary>
        private static readonly string MeasurementEnabledTag = AttributeTag.LteSignal_Chp_MeasurementEnabled.ToString();

        /// <summary>
        /// Creates the results attributes.
        /// </summary>
        /// <returns>The list of driver attributes of the measurement.</returns>
        public static IEnumerable<IDriverAttribute> CreateMeasurementResults()
        {
            var attributes = new List<IDriverAttribute>();

            // This is the only result. Its tag is listed in Measurement's primaryResultsTags, so
            // renaming it breaks the primary results lookup. It stays NaN until a value is
            // fetched, and its state follows the measurement enabled tag. It is shown to 2
            // significant digits, for example -23.456 dBm is displayed as -23 dBm.
            attributes.Add(AttributeFactory.CreateDoubleAttribute(
                AttributeAccess.Read,
                UpdateBehavior.Automatic,
                (int)NationalInstruments.InstrumentFramework.RFmx.Lte.Plugin.AttributeIdentifiers.LteSignalChpTotalAggregatedPowerAttribute,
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
                true,
                "Total Aggregated Power",
                AttributeTag.LteSignal_Chp_TotalAggregatedPower.ToString(),
                MeasurementFolder,
                new MeasurementResultStateChecker(MeasurementEnabledTag),
                double.NaN,
                new DefaultMetricUnitsChecker(Units.DecibelMilliwatts),
                new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                2,
                DoubleFormattingMode.SignificantDigits,
                true));

            return attributes;
        }
    }
}
