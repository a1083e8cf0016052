/*
 * A mutable record holding an update time, a root URL and an array of resource links, exposed
 * through three routes. A static constructor registers its field names and indices with
 * TypeRepository, and the explicit IRecordAccessor and IRecordNumberAccessor members get and set
 * fields by those same indices. Serialize and Deserialize stream the three fields through
 * Formatter and Parser in a fixed order. The nested Shapes struct and the Pse extensions connect
 * the class to the generic class-writing and class-reading routines.
 */
using System;
using GeneratedCommon.Perf.Serialization;
using GeneratedCommon.CommonTypes.Resources.Perf;

namespace GeneratedCommon.CommonTypes.Resources
{
    public class ResourceContainer : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, ISerializable
    {
        /// <summary>
        /// The timestamp of when the resource was last updated.
        /// </summary>
        private DateTimeOffset _UpdateTime;
        /// <summary>
        /// The root URL for all resource links.
        /// </summary>
        private string _RootUrl;
        /// <summary>
        /// The list of resources.
        /// </summary>
        private ResourceLink[] _ResourceLinks;

        /// <summary>
        /// The timestamp of when the resource was last updated.
        /// </summary>
        public DateTimeOffset UpdateTime { get => _UpdateTime; set => _UpdateTime = value; }

        /// <summary>
        /// The root URL for all resource links.
        /// </summary>
        public string RootUrl { get => _RootUrl; set => _RootUrl = value; }

        /// <summary>
        /// The list of resources.
        /// </summary>
        public ResourceLink[] ResourceLinks { get => _ResourceLinks; set => _ResourceLinks = value; }
        public ResourceContainer() { }
        public ResourceContainer(
            DateTimeOffset updateTime = default,
            string rootUrl = default,
            ResourceLink[] resourceLinks = default)
        {
            UpdateTime = updateTime;
            RootUrl = rootUrl;
            ResourceLinks = resourceLinks;
        }

        /// <summary>
        /// Runs once before the type is first used. It registers field metadata in the same index
        /// order the accessor switches use: 0 update_time, 1 root_url, 2 resource_links. The only
        /// field flagged true is update_time, which is also the only field the number accessors
        /// handle. The lambda gives the registry a way to create empty instances.
        /// </summary>
        static ResourceContainer()
        {
            GeneratedCommon.Reflection.TypeRepository.Register(
                typeof(ResourceContainer),
                new GeneratedCommon.Reflection.ComplexTypeInfo(
                typeof(ResourceContainer),
                new GeneratedCommon.Reflection.RecordFieldInfo[] {
                        new GeneratedCommon.Reflection.RecordFieldInfo(
                            typeof(DateTimeOffset),
                            @"update_time",
                            0,
                            true),
                        new GeneratedCommon.Reflection.RecordFieldInfo(
                            typeof(string),
                            @"root_url",
                            1,
                            false),
                        new GeneratedCommon.Reflection.RecordFieldInfo(
                            typeof(GeneratedCommon.CommonTypes.Resources.ResourceLink[]),
                            @"resource_links",
                            2,
                            false)
                        },
                1019284264,
                () => new ResourceContainer(),
                null));
        }

        /// <summary>
        /// Any index outside 0 to 2 returns null rather than throwing; UpdateTime comes back boxed.
        /// </summary>
        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return UpdateTime;
                case 1:
                    return RootUrl;
                case 2:
                    return ResourceLinks;
                default:
                    return default(object);
            }
        }

        /// <summary>
        /// Only index 0 has a numeric form, produced by the explicit conversion from DateTimeOffset
        /// to Number; any other index yields the default Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0:
                    return (GeneratedCommon.Serialization.Number)UpdateTime;
                default:
                    return default(GeneratedCommon.Serialization.Number);
            }
        }

        /// <summary>
        /// A value of the wrong type makes the cast throw, and null for index 0 fails when unboxed
        /// to DateTimeOffset. Null is accepted for the string and array fields, and unknown indices
        /// are ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    UpdateTime = (DateTimeOffset)value;
                    break;
                case 1:
                    RootUrl = (string)value;
                    break;
                case 2:
                    ResourceLinks = (ResourceLink[])value;
                    break;
            }
        }

        /// <summary>
        /// Mirrors GetNumber: only index 0 is converted back to a DateTimeOffset, and other indices
        /// are silently ignored.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch (index)
            {
                case 0:
                    UpdateTime = (DateTimeOffset)value;
                    break;
            }
        }
        int ISerializable.Discriminator => 0;

        /// <summary>
        /// Writes the backing fields by ref in the order update time, root URL, links. Deserialize
        /// reads them in exactly this order, so any reordering or added field must change both
        /// methods. The Indexes argument is not used here.
        /// </summary>
        public virtual void Serialize(ref Formatter f, Indexes i = default)
        {
            f.Write(ref _UpdateTime);
            f.Write(ref _RootUrl);
            f.Write(ref _ResourceLinks);
        }

        /// <summary>
        /// Reads straight into the backing fields, so the property setters do not run during
        /// deserialization.
        /// </summary>
        public virtual void Deserialize(ref Parser p, Indexes i = default)
        {
            p.Read(ref _UpdateTime);
            p.Read(ref _RootUrl);
            p.Read(ref _ResourceLinks);
        }

        /// <summary>
        /// Returns a boxed default Shapes, which implements IActivator.
        /// </summary>
        public static IActivator Activator { get => default(Shapes); }

        public struct Shapes : SActivator<ResourceContainer>, SRead<ResourceContainer>, SWrite<ResourceContainer>, IActivator
        {
            /// <summary>
            /// The discriminator is ignored; each call builds a new empty ResourceContainer.
            /// </summary>
            public ResourceContainer CreateInstance(int discriminator) => new ResourceContainer();
            object IActivator.CreateInstance(int discriminator) => CreateInstance(discriminator);

            public void Write(ref Formatter f, ref ResourceContainer x, Indexes i = default) => f.WriteClass<ResourceContainer>(ref x, indexes: i);

            /// <summary>
            /// Read also names Shapes to ReadClass, the type that implements SActivator for this
            /// class, whereas Write names only the class.
            /// </summary>
            public bool Read(ref Parser p, ref ResourceContainer x, Indexes i = default) => p.ReadClass<ResourceContainer, Shapes>(ref x, indexes: i);
        }
    }



namespace Perf
{
    /// <summary>
    /// Only plain and array forms exist for this class; there are no nullable overloads.
    /// </summary>
    public static class ResourceContainerPse
    {
        public static void Write(this ref Formatter f, ref ResourceContainer x, Indexes i = default) => f.Write<ResourceContainer, ResourceContainer.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref ResourceContainer x, Indexes i = default) => p.Read<ResourceContainer, ResourceContainer.Shapes>(ref x, indexes: i);

        public static void Write(this ref Formatter f, ref ResourceContainer[] x, Indexes i = default) => f.WriteArray<ResourceContainer, ResourceContainer.Shapes>(ref x, indexes: i);

        public static bool Read(this ref Parser p, ref ResourceContainer[] x, Indexes i = default) => p.ReadArray<ResourceContainer, ResourceContainer.Shapes>(ref x, indexes: i);
    }
}
}
