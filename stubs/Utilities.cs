// Stands in for the host framework's utilities (the instrument framework's RFmx mode), which can't be had here.
namespace NationalInstruments.InstrumentFramework.RFSigAn
{
    using System.Collections.Generic;
    using System.Linq;
    using NationalInstruments.InstrumentFramework.RFmx.RFSigAn;

    /// <summary>
    /// Finds attributes and builds their selectors.
    /// </summary>
    public static class AttributeUtility
    {
        public static IDriverAttribute GetAttributeFromTag(IEnumerable<IDriverAttribute> attributes, string tag)
        {
            return attributes.FirstOrDefault(attribute => attribute.Tag == tag);
        }

        public static IRepeatedAttributesCollection GetRepeatedAttributesCollectionFromIndexTag(IEnumerable<IRepeatedAttributesCollection> collections, string indexTag)
        {
            return collections.FirstOrDefault(collection => collection.IndexAttribute.Tag == indexTag);
        }

        public static Dictionary<string, int> AppendSelectorString(IDriverAttribute attribute, string specifier, int index)
        {
            return new Dictionary<string, int>(attribute.Selectors) { { specifier, index } };
        }
    }

    /// <summary>
    /// Edits selector dictionaries.
    /// </summary>
    public static class SelectorStringUtility
    {
        public static Dictionary<string, int> RemoveSpecifierFromSelectorStringDictionary(Dictionary<string, int> selectors, string specifier)
        {
            return selectors.Where(selector => selector.Key != specifier).ToDictionary(selector => selector.Key, selector => selector.Value);
        }
    }

    /// <summary>
    /// Makes enumerables.
    /// </summary>
    public static class EnumerableHelper
    {
        public static IEnumerable<T> ToEnumerable<T>(T item)
        {
            return new[] { item };
        }
    }
}
