/*
 * Declares the read-only result attributes of the LTE channel power measurement as a two-level
 * tree of repeated groups: subblocks, each holding component carriers. CreateResultsCollections
 * builds the outer subblock collection from a count attribute, an index attribute and
 * CreateSubblockResultsInstance, which is the callback that builds one subblock group for a given
 * index. Each subblock group holds its own result attributes and a nested carrier collection,
 * built the same way with CreateComponentCarrierResultsInstance as its callback. Carrier groups
 * get their selectors from the parent collection's index attribute, so carrier results are
 * addressed under their subblock. Most attributes are gated by the shared MeasurementEnabledTag
 * state checker.
 */
using System;
using System.Collections.Generic;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;

namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Chp.Internal
{
    internal static class MeasurementResultsCollections
    {
        /// <summary>
        /// Folder names put on the attributes: SubblockFolder for the subblock count, index and
        /// results, CarrierFolder for the carrier count, index and results.
        /// </summary>
        private const string SubblockFolder = "Subblock";
        private const string CarrierFolder = "Carrier";

        /// <summary>
        /// Returns a new list on each call holding exactly one collection, the subblock collection;
        /// every other result attribute is reached through the groups it creates.
        /// </summary>
        public static IEnumerable<IRepeatedAttributesCollection> CreateResultsCollections()
        {
            // The subblock count below is read-only, defaults to 1 and is limited to
            // 1..int.MaxValue. The index attribute is an enum with the single entry 0 → "0", read
            // by pulling from the instrument. Both are gated by MeasurementEnabledTag.
            var attributes = new List<IRepeatedAttributesCollection>();

            // SubblockCount
            var numberOfSubblockCountAttribute = AttributeFactory.CreateIntegerCoercibleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.PushToInstrument,
                                                                          3145763,
                                                                          new Dictionary<string, int>
                                                                          {
                                                                            { "LTESignal", 0 }
                                                                          },
                                                                          true, true, "Number of Subblocks",
                                                                          AttributeTag.SubblockCount.ToString(),
                                                                          SubblockFolder,
                                                                          new MeasurementResultStateChecker(MeasurementEnabledTag),
                                                                          1L, new DefaultMetricUnitsChecker(Units.None), new Range(1L, int.MaxValue), true);

            // Subblock Group
            attributes.Add(RepeatedAttributesCollectionFactory.CreateRepeatedAttributesCollection(numberOfSubblockCountAttribute,
                AttributeFactory.CreateEnumAttribute<long>(AttributeAccess.ReadOnly, UpdateBehavior.PullFromInstrument,
                    0,
                    new Dictionary<string, int>
                        {
                        { "LTESignal", 0 },
                        { "LTEResult", 0 }
                        },
                    false, true, "Subblock Index",
                    AttributeTag.ActiveSubblockIndex.ToString(),
                    SubblockFolder,
                    new MeasurementResultStateChecker(MeasurementEnabledTag),
                    new Dictionary<long, string> { { 0L, "0" } }, 0L, true, false),
                    CreateSubblockResultsInstance));

            return attributes;
        }

        #region Subblock

        /// <summary>
        /// Builds one subblock group: its three result attributes plus the nested component carrier
        /// collection for the same index.
        /// </summary>
        public static IRepeatedAttributeGroup CreateSubblockResultsInstance(IRepeatedAttributesCollection parent, int index)
        {
            var attributes = CreateSubblockResults(index);
            // The carrier collection's count and index selectors carry this subblock index, so
            // each subblock gets its own carrier list.
            var attributesCollections = CreateSubblockResultsCollections(parent, index);
            return RepeatedAttributeGroupFactory.CreateRepeatedAttributeGroup(attributes, attributesCollections);
        }

        #endregion

        #region Component Carrier

        /// <summary>
        /// Builds one carrier group from the carrier collection's index attribute and the carrier
        /// index. Carriers are the leaves of the tree.
        /// </summary>
        public static IRepeatedAttributeGroup CreateComponentCarrierResultsInstance(IRepeatedAttributesCollection parent, int index)
        {
            // parent.IndexAttribute carries the subblock-level selector entries (LTESignal,
            // LTEResult, LTEsubblockResult), so each carrier selector builds on that of its
            // subblock.
            var attributes = CreateComponentCarrierResults(parent.IndexAttribute, index);
            // Carriers have no nested collections, so an empty list with zero capacity is passed.
            var attributesCollections = new List<IRepeatedAttributesCollection>(0);
            return RepeatedAttributeGroupFactory.CreateRepeatedAttributeGroup(attributes, attributesCollections);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Frequency uses the configuration keys LTESignal and LTEsubblock. Integration Bandwidth
        /// and Power use the result keys LTESignal, LTEResult and LTEsubblockResult. In each case
        /// the subblock number is the index argument.
        /// </summary>
        private static List<IDriverAttribute> CreateSubblockResults(int index)
        {
            // All three default to NaN and accept any value. Frequency uses FrequencyFormatter,
            // bandwidth shows 6 significant digits, and power shows 2 decimal places in
            // DbmPerHertz. For example, index 1 gives the power selector LTESignal=0, LTEResult=0,
            // LTEsubblockResult=1.
            var attributes = new List<IDriverAttribute>
            {
                // Center Frequency
                AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.PushToInstrument,
                    3145729,
                    new Dictionary<string, int>
                        {
                        { "LTESignal", 0 },
                        { "LTEsubblock", index }
                        },
                    true, true, "Frequency",
                    AttributeTag.SubblockFrequency.ToString(),
                    SubblockFolder,
                    new MeasurementResultStateChecker(MeasurementEnabledTag),
                    double.NaN, new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    new FrequencyFormatter(),
                    true),
                // Integration Bandwidth
                AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.PushToInstrument,
                    3158044,
                    new Dictionary<string, int>
                        {
                        { "LTESignal", 0 },
                        { "LTEResult", 0 },
                        { "LTEsubblockResult", index }
                        },
                    true, true, "Integration Bandwidth",
                    AttributeTag.IntegrationBandwidth.ToString(),
                    SubblockFolder,
                    new MeasurementResultStateChecker(MeasurementEnabledTag),
                    double.NaN, new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    6,
                    DoubleFormattingMode.SignificantDigits,
                    true),
                // Power
                AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.PushToInstrument,
                    3158045,
                    new Dictionary<string, int>
                        {
                        { "LTESignal", 0 },
                        { "LTEResult", 0 },
                        { "LTEsubblockResult", index }
                        },
                    true, true, "Power",
                    AttributeTag.SubblockPower.ToString(),
                    SubblockFolder,
                    new MeasurementResultStateChecker(MeasurementEnabledTag),
                    double.NaN, new DefaultMetricUnitsChecker(Units.DbmPerHertz),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    2,
                    DoubleFormattingMode.DecimalPlaces,
                    true)
            };

            return attributes;
        }

        /// <summary>
        /// Unlike the subblock results, selectors here come from the parent index attribute rather
        /// than fixed dictionaries, so the subblock index is inherited and only the carrier index
        /// is added.
        /// </summary>
        private static List<IDriverAttribute> CreateComponentCarrierResults(IDriverAttribute parentIndexAttribute, int index)
        {
            // Frequency uses the LTEcarrier key and then drops LTEResult, giving a
            // configuration-style selector. The other three add LTEcarrierResult. Frequency and
            // Integration Bandwidth use DefaultStateChecker, while the two powers are gated by
            // MeasurementEnabledTag. Relative Power is in Db, and Absolute Power is in
            // DbmPerHertz.
            var attributes = new List<IDriverAttribute>
            {
                // Center Frequency
                AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.PushToInstrument,
                    3145745,
                    SelectorStringUtility.RemoveSpecifierFromSelectorStringDictionary(AttributeUtility.AppendSelectorString(parentIndexAttribute, "LTEcarrier", index), "LTEResult"),
                    true, true, "Frequency",
                    AttributeTag.CarrierFrequency.ToString(),
                    CarrierFolder,
                    new DefaultStateChecker(),
                    double.NaN, new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    new FrequencyFormatter(),
                    true),
                // Integration Bandwidth
                AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.PushToInstrument,
                    3158047,
                    AttributeUtility.AppendSelectorString(parentIndexAttribute, "LTEcarrierResult", index),
                    true, true, "Integration Bandwidth",
                    AttributeTag.ComponentCarrierIntegrationBandwidth.ToString(),
                    CarrierFolder,
                    new DefaultStateChecker(),
                    double.NaN, new DefaultMetricUnitsChecker(Units.Hertz),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    6,
                    DoubleFormattingMode.SignificantDigits,
                    true),
                // Absolute Power
                AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.PushToInstrument,
                    3158037,
                    AttributeUtility.AppendSelectorString(parentIndexAttribute, "LTEcarrierResult", index),
                    true, true, "Absolute Power",
                    AttributeTag.ComponentCarrierAbsolutePower.ToString(),
                    CarrierFolder,
                    new MeasurementResultStateChecker(MeasurementEnabledTag),
                    double.NaN, new DefaultMetricUnitsChecker(Units.DbmPerHertz),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    2,
                    DoubleFormattingMode.DecimalPlaces,
                    true),
                // Relative Power
                AttributeFactory.CreateDoubleAttribute(AttributeAccess.ReadOnly, UpdateBehavior.PushToInstrument,
                    3158048,
                    AttributeUtility.AppendSelectorString(parentIndexAttribute, "LTEcarrierResult", index),
                    true, true, "Relative Power",
                    AttributeTag.ComponentCarrierRelativePower.ToString(),
                    CarrierFolder,
                    new MeasurementResultStateChecker(MeasurementEnabledTag),
                    double.NaN, new DefaultMetricUnitsChecker(Units.Db),
                    new DefaultDoubleRangeChecker(double.NegativeInfinity, double.PositiveInfinity),
                    2,
                    DoubleFormattingMode.DecimalPlaces,
                    true)
            };

            return attributes;
        }

        /// <summary>
        /// Wraps the single carrier collection for subblock index in a list. parent is accepted to
        /// match the instance-builder call in CreateSubblockResultsInstance.
        /// </summary>
        private static List<IRepeatedAttributesCollection> CreateSubblockResultsCollections(IRepeatedAttributesCollection parent, int index)
        {
            var attributesCollections = new List<IRepeatedAttributesCollection>();
            attributesCollections.AddRange(CreateComponentCarrierResultsGroup(index));
            return attributesCollections;
        }

        /// <summary>
        /// The carrier count is read-write, unlike the read-only subblock count, and is keyed by
        /// LTESignal and LTEsubblock. It defaults to 1 within 1..int.MaxValue.
        /// </summary>
        private static List<IRepeatedAttributesCollection> CreateComponentCarrierResultsGroup(int index)
        {
            var attributes = new List<IRepeatedAttributesCollection>();
            // ComponentCarrierCount
            var numberOfComponentCarriers = AttributeFactory.CreateIntegerCoercibleAttribute(AttributeAccess.ReadWrite, UpdateBehavior.PushToInstrument,
                                                                          3145743,
                                                                          new Dictionary<string, int>
                                                                          {
                                                                            { "LTESignal", 0 },
                                                                            { "LTEsubblock", index }
                                                                          },
                                                                          true, true, "Number of Component Carriers",
                                                                          AttributeTag.ComponentCarrierCount.ToString(),
                                                                          CarrierFolder,
                                                                          new MeasurementResultStateChecker(MeasurementEnabledTag),
                                                                          1L, new DefaultMetricUnitsChecker(Units.None), new Range(1L, int.MaxValue), true);

            // The carrier index attribute uses result keys that include LTEsubblockResult. This is
            // the attribute CreateComponentCarrierResultsInstance receives as
            // parent.IndexAttribute and extends with each carrier's index.
            attributes.Add(RepeatedAttributesCollectionFactory.CreateRepeatedAttributesCollection(numberOfComponentCarriers,
                AttributeFactory.CreateEnumAttribute<long>(AttributeAccess.ReadOnly, UpdateBehavior.PullFromInstrument,
                    0,
                    new Dictionary<string, int>
                        {
                        { "LTESignal", 0 },
                        { "LTEResult", 0 },
                        { "LTEsubblockResult", index }
                        },
                    false, true, "Component Carrier Index",
                    AttributeTag.ActiveComponentCarrierIndex.ToString(),
                    CarrierFolder,
                    new MeasurementResultStateChecker(MeasurementEnabledTag),
                    new Dictionary<long, string> { { 0L, "0" } }, 0L, true, false),
                    CreateComponentCarrierResultsInstance));

            return attributes;
        }

        /// <summary>
        /// Read only inside method bodies, which run after static initialization, so declaring it
        /// last is harmless; a static field initializer placed above it that used it would see
        /// null.
        /// </summary>
        private static readonly string MeasurementEnabledTag = AttributeTag.LteSignal_Chp_MeasurementEnabled.ToString();

        #endregion
    }
}
