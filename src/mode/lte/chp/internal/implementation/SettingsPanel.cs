/*
 * Lays out the LTE channel power settings panel. Tier 1 is a grid of tag rows plus the sweep-time
 * auto composite. Tier 2 is one list item whose delegate builds groups in a fixed order: Subblock,
 * RBW, Sweep Time, Averaging, then Advanced. Tags are stored as AttributeTag values or strings and
 * converted with ToString, so they can be looked up as keys in the attribute dictionary the caller
 * passes in. The collection dictionary parameter is accepted but not read by either method.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.InstrumentFramework.RFSigAn;
using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;
using NationalInstruments.InstrumentFramework.RFSigAn.Resources;

namespace NationalInstruments.InstrumentFramework.RFmx.Lte.Chp.Internal
{
    internal class SettingsPanel : IMeasurementSettingsPanelMultipleMeasurements
    {
        #region Private Constants

        /// <summary>
        /// Group headers shown in tier 2; AdvancedGroup and SubblockGroup serve as dictionary keys
        /// in the tag-by-group tables below.
        /// </summary>
        private const string SubblockGroup = "Subblock";
        private const string RBWGroup = "RBW";
        private const string SweepTimeGroup = "Sweep Time";
        private const string AveragingGroup = "Averaging";
        private const string AdvancedGroup = "Advanced";

        #endregion

        #region ISettingsPanel Implementation

        /// <summary>
        /// Create all the tier 1 view model attributes.
        /// </summary>
        public IEnumerable<IViewModelAttribute> CreateTier1ViewModelAttributes(ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary)
        {
            // The sweep time value/auto pair is added before the Tier1Tags rows, so it appears
            // ahead of the grid in the returned list.
            var viewModelAttributeCollections = new List<IViewModelAttribute>();
            viewModelAttributeCollections.AddRange(tierOneSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary, SweepTimeTagsWithAutoSwitch));
            viewModelAttributeCollections.AddRange(tierOneSettingsPanelBuilder.CreateViewModelAttributesFromTags(
                Tier1Tags.Select(row => row.Select(column => column.ToString())), attributeDictionary));
            return viewModelAttributeCollections;
        }

        /// <summary>
        /// Create all the tier 2 view model attributes.
        /// </summary>
        public IEnumerable<IInstrumentPanelsTierTwoListItem> CreateTierTwoListItems(ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary)
        {
            // The delegate is handed to the list item factory, so group attributes are built
            // whenever it is invoked, not during this call.
            ViewModelAttributeListCreatorDelegate viewModelAttributeListCreatorDelegate = delegate
            {
                var attributes = new List<IViewModelAttribute>();

                // Subblock count and active subblock come first, ahead of the auto-composite
                // groups.
                attributes.AddRange(tierTwoSettingsPanelBuilder.CreateGroupViewModelAttributes(attributeDictionary,
                    Tier2TagsByGroupBeforeAutoCompositeControls));

                //RBW group
                var rbwAttributes = new List<IViewModelAttribute>();
                // RBW combines the value/auto composite with the plain filter-type control in one
                // group.
                rbwAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary,
                    Tier2RBWTagsWithAutoSwitch));
                rbwAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateViewModelAttributesFromTags(
                    EnumerableHelper.ToEnumerable(AttributeTag.LteSignal_Chp_ResolutionBandwidthFilterType.ToString()), attributeDictionary));
                attributes.AddRange(tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(RBWGroup, rbwAttributes));

                //Sweep Time group
                var sweepTimeAttributes = tierTwoSettingsPanelBuilder.CreateAutoCompositeViewModelAttributes(attributeDictionary,
                    SweepTimeTagsWithAutoSwitch);
                // Uses the same pair list as tier 1, so sweep time appears in both tiers.
                attributes.AddRange(tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(SweepTimeGroup,
                    sweepTimeAttributes));

                //Averaging group
                var averagingAttributes = new List<IViewModelAttribute>();
                // Averaging enabled and count come before averaging type, following the
                // concatenation order.
                averagingAttributes.AddRange(tierTwoSettingsPanelBuilder.CreateViewModelAttributesFromTags(
                    Tier2WithEmptyHeaderTags.Concat(Tier2AveragingAttributeTags).Select(x => x.ToString()), attributeDictionary));
                attributes.AddRange(tierTwoSettingsPanelBuilder.CreateGroupWithAttributes(AveragingGroup, averagingAttributes));

                // The Advanced group is added last, after all auto-composite groups.
                attributes.AddRange(
                tierTwoSettingsPanelBuilder.CreateGroupViewModelAttributes(attributeDictionary,
                    Tier2TagsByGroupAfterAutoCompositeControls));

                return attributes;
            };

            // The measurement contributes exactly one tier-two item, titled by Strings.CHP.
            return new List<IInstrumentPanelsTierTwoListItem>
            {
                InstrumentPanelsTierTwoListItemFactory.CreateInstrumentPanelsTierTwoListItem(Strings.CHP, Measurement.MeasurementName,
                    viewModelAttributeListCreatorDelegate)
            };
        }

        #endregion

        #region Tier 1 tags

        /// <summary>
        /// Each inner array is one panel row, read left to right, and Spacer entries pad rows. The
        /// channel spacing row has one control and five spacers, and the final single-Spacer row
        /// ends the top part.
        /// </summary>
        private static readonly AttributeTag[][] Tier1Tags = new[]
        {
            // Standard LTE attributes
            new[] {Tier1SettingsRowBuilder.Control(AttributeTag.Center), Tier1SettingsRowBuilder.Control(AttributeTag.ModeType) },

            new[] {Tier1SettingsRowBuilder.Control(AttributeTag.ReferenceLevel), Tier1SettingsRowBuilder.Control(AttributeTag.ExternalAttenuation) },

            new[] {Tier1SettingsRowBuilder.Control(AttributeTag.SelfCalibrate), Tier1SettingsRowBuilder.Control(AttributeTag.MeasurementTimeOffset), Tier1SettingsRowBuilder.Control(AttributeTag.MeasurementTimeOffsetAutoEnabled), Tier1SettingsRowBuilder.Spacer },

            //LTE CHP attributes
            new[] { Tier1SettingsRowBuilder.Control(AttributeTag.ChannelSpacing), Tier1SettingsRowBuilder.Spacer, Tier1SettingsRowBuilder.Spacer, Tier1SettingsRowBuilder.Spacer, Tier1SettingsRowBuilder.Spacer, Tier1SettingsRowBuilder.Spacer },

            // Always close the top part of the panel with a `Spacer`.
            new[] {Tier1SettingsRowBuilder.Spacer}
        };

        #endregion

        #region Tier 2 attributes

        /// <summary>
        /// Each tuple is (value tag, auto-switch tag) for one auto composite control.
        /// </summary>
        private static readonly List<(string, string)> Tier2RBWTagsWithAutoSwitch = new List<(string, string)>
        {
            (AttributeTag.LteSignal_Chp_ResolutionBandwidth.ToString(), AttributeTag.LteSignal_Chp_ResolutionBandwidthAuto.ToString()),
        };

        private static readonly List<(string, string)> SweepTimeTagsWithAutoSwitch = new List<(string, string)>
        {
            (AttributeTag.LteSignal_Chp_SweepTime.ToString(), AttributeTag.LteSignal_Chp_SweepTimeAuto.ToString()),
        };

        /// <summary>
        /// Listed before Tier2AdvancedTags' users but concatenated ahead of the averaging type tags
        /// in the Averaging group.
        /// </summary>
        private static readonly AttributeTag[] Tier2WithEmptyHeaderTags = new[]
        {
            AttributeTag.LteSignal_Chp_AveragingEnabled,
            AttributeTag.LteSignal_Chp_AveragingCount
        };

        private static readonly AttributeTag[] Tier2AveragingAttributeTags = new[]
        {
            AttributeTag.LteSignal_Chp_AveragingType
        };

        private static readonly AttributeTag[] Tier2AdvancedTags = new[]
        {
            AttributeTag.DigitalEqualizationEnabled,
            AttributeTag.LowSideLobeEnabled,
            AttributeTag.SubblockGapHandlingStatistics,
            AttributeTag.AbsoluteMeasurementThreshold,
            AttributeTag.RelativeMeasurementThreshold,
            AttributeTag.BinWidth
        };

        /// <summary>
        /// Maps a group header to the ordered tag strings shown inside it.
        /// </summary>
        private static readonly Dictionary<string, IList<string>> Tier2TagsByGroupBeforeAutoCompositeControls = new Dictionary<string, IList<string>>
        {
            {SubblockGroup, new[] { AttributeTag.NoOfSubblocks.ToString(), AttributeTag.ActiveSubblock.ToString()} },
        };

        /// <summary>
        /// Built from Tier2AdvancedTags during static initialization, which runs in textual order;
        /// Tier2AdvancedTags must stay declared above this field, or Select would run on null.
        /// </summary>
        private static readonly Dictionary<string, IList<string>> Tier2TagsByGroupAfterAutoCompositeControls = new Dictionary<string, IList<string>>
        {
            {AdvancedGroup, Tier2AdvancedTags.Select(x => x.ToString()).ToArray()},
        };

        #endregion
    }
}
