// Stands in for the host framework's settings panel (the instrument framework's RFmx mode), which can't be had here.
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using System.Collections.Generic;
    using System.Linq;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    /// <summary>
    /// Gives the view models of the list items of tier 2.
    /// </summary>
    public delegate IEnumerable<IViewModelAttribute> ViewModelAttributeListCreatorDelegate();

    /// <summary>
    /// A control or group of the settings panel.
    /// </summary>
    public interface IViewModelAttribute
    {
        string Name { get; }

        IEnumerable<IViewModelAttribute> Children { get; }
    }

    /// <summary>
    /// An item of the tier 2 list.
    /// </summary>
    public interface IInstrumentPanelsTierTwoListItem
    {
        string ShortName { get; }

        string Name { get; }

        IEnumerable<IViewModelAttribute> ViewModelAttributes { get; }
    }

    /// <summary>
    /// A measurement's settings panel.
    /// </summary>
    public interface IMeasurementSettingsPanel
    {
        IEnumerable<IViewModelAttribute> CreateTier1ViewModelAttributes(ITierOneSettingsPanelBuilder tierOneSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary);
    }

    /// <summary>
    /// A settings panel with items in the tier 2 list.
    /// </summary>
    public interface IMeasurementSettingsPanelMultipleMeasurements : IMeasurementSettingsPanel
    {
        IEnumerable<IInstrumentPanelsTierTwoListItem> CreateTierTwoListItems(ITierTwoSettingsPanelBuilder tierTwoSettingsPanelBuilder, Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IRepeatedAttributesCollection> attributeCollectionDictionary);
    }

    /// <summary>
    /// Builds the view models of tier 1.
    /// </summary>
    public interface ITierOneSettingsPanelBuilder
    {
        IEnumerable<IViewModelAttribute> CreateAutoCompositeViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary, List<(string, string)> tagsWithAutoSwitch);

        IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<IEnumerable<string>> rows, Dictionary<string, IDriverAttribute> attributeDictionary);
    }

    /// <summary>
    /// Builds the view models of tier 2.
    /// </summary>
    public interface ITierTwoSettingsPanelBuilder
    {
        IEnumerable<IViewModelAttribute> CreateAutoCompositeViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary, List<(string, string)> tagsWithAutoSwitch);

        IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<string> tags, Dictionary<string, IDriverAttribute> attributeDictionary);

        IEnumerable<IViewModelAttribute> CreateGroupViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IList<string>> tagsByGroup);

        IEnumerable<IViewModelAttribute> CreateGroupWithAttributes(string group, IEnumerable<IViewModelAttribute> attributes);
    }

    /// <summary>
    /// Builds view models from the attribute dictionary handed in, passing over tags that are not in it.
    /// </summary>
    public sealed class SettingsPanelBuilder : ITierOneSettingsPanelBuilder, ITierTwoSettingsPanelBuilder
    {
        public IEnumerable<IViewModelAttribute> CreateAutoCompositeViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary, List<(string, string)> tagsWithAutoSwitch)
        {
            return tagsWithAutoSwitch.Where(pair => attributeDictionary.ContainsKey(pair.Item1) && attributeDictionary.ContainsKey(pair.Item2))
                .Select(pair => new ViewModelAttribute(attributeDictionary[pair.Item1].Name + " / " + attributeDictionary[pair.Item2].Name, new List<IViewModelAttribute>()))
                .ToList();
        }

        public IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<IEnumerable<string>> rows, Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            return this.CreateViewModelAttributesFromTags(rows.SelectMany(row => row), attributeDictionary);
        }

        public IEnumerable<IViewModelAttribute> CreateViewModelAttributesFromTags(IEnumerable<string> tags, Dictionary<string, IDriverAttribute> attributeDictionary)
        {
            return tags.Where(attributeDictionary.ContainsKey).Select(tag => new ViewModelAttribute(attributeDictionary[tag].Name, new List<IViewModelAttribute>())).ToList();
        }

        public IEnumerable<IViewModelAttribute> CreateGroupViewModelAttributes(Dictionary<string, IDriverAttribute> attributeDictionary, Dictionary<string, IList<string>> tagsByGroup)
        {
            return tagsByGroup.SelectMany(group => this.CreateGroupWithAttributes(group.Key, this.CreateViewModelAttributesFromTags(group.Value, attributeDictionary))).ToList();
        }

        public IEnumerable<IViewModelAttribute> CreateGroupWithAttributes(string group, IEnumerable<IViewModelAttribute> attributes)
        {
            return new[] { new ViewModelAttribute(group, attributes.ToList()) };
        }

        private sealed record ViewModelAttribute(string Name, IEnumerable<IViewModelAttribute> Children) : IViewModelAttribute;
    }

    /// <summary>
    /// Creates items of the tier 2 list.
    /// </summary>
    public static class InstrumentPanelsTierTwoListItemFactory
    {
        public static IInstrumentPanelsTierTwoListItem CreateInstrumentPanelsTierTwoListItem(string shortName, string name, ViewModelAttributeListCreatorDelegate createViewModelAttributes)
        {
            return new InstrumentPanelsTierTwoListItem(shortName, name, createViewModelAttributes);
        }

        private sealed record InstrumentPanelsTierTwoListItem(string ShortName, string Name, ViewModelAttributeListCreatorDelegate CreateViewModelAttributes) : IInstrumentPanelsTierTwoListItem
        {
            public IEnumerable<IViewModelAttribute> ViewModelAttributes
            {
                get { return this.CreateViewModelAttributes(); }
            }
        }
    }
}
