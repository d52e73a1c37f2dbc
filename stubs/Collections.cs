// Stands in for the host framework's repeated attributes (the instrument framework's RFmx mode), which can't be had here.
namespace NationalInstruments.InstrumentFramework.RFmx.RFSigAn
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NationalInstruments.InstrumentFramework.RFSigAn;

    /// <summary>
    /// Attributes repeated once per value of a count attribute, such as per subblock.
    /// </summary>
    public interface IRepeatedAttributesCollection
    {
        IDriverAttribute CountAttribute { get; }

        IDriverAttribute IndexAttribute { get; }

        IEnumerable<IRepeatedAttributeGroup> Groups { get; }
    }

    /// <summary>
    /// The attributes of one repetition, with the collections nested in it.
    /// </summary>
    public interface IRepeatedAttributeGroup
    {
        IEnumerable<IDriverAttribute> Attributes { get; }

        IEnumerable<IRepeatedAttributesCollection> Collections { get; }
    }

    /// <summary>
    /// Creates repeated attributes collections.
    /// </summary>
    public static class RepeatedAttributesCollectionFactory
    {
        public static IRepeatedAttributesCollection CreateRepeatedAttributesCollection(IDriverAttribute countAttribute, IDriverAttribute indexAttribute, Func<IRepeatedAttributesCollection, int, IRepeatedAttributeGroup> createGroup)
        {
            return new RepeatedAttributesCollection(countAttribute, indexAttribute, createGroup);
        }

        private sealed class RepeatedAttributesCollection : IRepeatedAttributesCollection
        {
            private readonly Func<IRepeatedAttributesCollection, int, IRepeatedAttributeGroup> createGroup;

            public RepeatedAttributesCollection(IDriverAttribute countAttribute, IDriverAttribute indexAttribute, Func<IRepeatedAttributesCollection, int, IRepeatedAttributeGroup> createGroup)
            {
                this.CountAttribute = countAttribute;
                this.IndexAttribute = indexAttribute;
                this.createGroup = createGroup;
            }

            public IDriverAttribute CountAttribute { get; }

            public IDriverAttribute IndexAttribute { get; }

            public IEnumerable<IRepeatedAttributeGroup> Groups
            {
                get { return Enumerable.Range(0, Convert.ToInt32(this.CountAttribute.Value)).Select(index => this.createGroup(this, index)).ToList(); }
            }
        }
    }

    /// <summary>
    /// Creates repeated attribute groups.
    /// </summary>
    public static class RepeatedAttributeGroupFactory
    {
        public static IRepeatedAttributeGroup CreateRepeatedAttributeGroup(IEnumerable<IDriverAttribute> attributes, IEnumerable<IRepeatedAttributesCollection> collections)
        {
            return new RepeatedAttributeGroup(attributes, collections);
        }

        private sealed record RepeatedAttributeGroup(IEnumerable<IDriverAttribute> Attributes, IEnumerable<IRepeatedAttributesCollection> Collections) : IRepeatedAttributeGroup;
    }
}
