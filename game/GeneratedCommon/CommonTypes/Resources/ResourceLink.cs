using System;
using GeneratedCommon.Perf.Serialization;

namespace GeneratedCommon.CommonTypes.Resources
{
    /// <summary>
    /// Data contract for one downloadable resource of a ResourceContainer, with the fields of
    /// IResourceInfo. Field order in Serialize and Deserialize defines the binary layout.
    /// </summary>
    public class ResourceLink : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, ISerializable
    {
        private string _Version;
        private string _Hash;
        private string _Url;
        private int _ContentLength;
        private string _ContentType;

        public string Version { get => _Version; set => _Version = value; }
        public string Hash { get => _Hash; set => _Hash = value; }
        public string Url { get => _Url; set => _Url = value; }
        public int ContentLength { get => _ContentLength; set => _ContentLength = value; }
        public string ContentType { get => _ContentType; set => _ContentType = value; }
        public ResourceLink() { }
        public ResourceLink(string version = default, string hash = default, string url = default, int contentLength = default, string contentType = default)
        {
            Version = version;
            Hash = hash;
            Url = url;
            ContentLength = contentLength;
            ContentType = contentType;
        }

        static ResourceLink()
        {
            // Only content_length is a number, so only index 3 appears in the number accessors.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(ResourceLink), new GeneratedCommon.Reflection.ComplexTypeInfo(typeof(ResourceLink), new GeneratedCommon.Reflection.RecordFieldInfo[] {
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), @"version", 0, false),
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), @"hash", 1, false),
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), @"url", 2, false),
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(int), @"content_length", 3, true),
                new GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), @"content_type", 4, false),
            }, 1408123749, () => new ResourceLink(), null));
        }

        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Version;
                case 1: return Hash;
                case 2: return Url;
                case 3: return ContentLength;
                case 4: return ContentType;
                default: return default(object);
            }
        }

        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
            => index == 3 ? (GeneratedCommon.Serialization.Number)ContentLength : default(GeneratedCommon.Serialization.Number);

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Version = (string)value; break;
                case 1: Hash = (string)value; break;
                case 2: Url = (string)value; break;
                case 3: ContentLength = (int)value; break;
                case 4: ContentType = (string)value; break;
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            if (index == 3) ContentLength = (int)value;
        }

        int ISerializable.Discriminator => 0;

        public virtual void Serialize(ref Formatter f, Indexes i = default)
        {
            f.Write(ref _Version);
            f.Write(ref _Hash);
            f.Write(ref _Url);
            f.Write(ref _ContentLength);
            f.Write(ref _ContentType);
        }

        public virtual void Deserialize(ref Parser p, Indexes i = default)
        {
            p.Read(ref _Version);
            p.Read(ref _Hash);
            p.Read(ref _Url);
            p.Read(ref _ContentLength);
            p.Read(ref _ContentType);
        }

        public static IActivator Activator { get => default(Shapes); }

        public struct Shapes : SActivator<ResourceLink>, SRead<ResourceLink>, SWrite<ResourceLink>, IActivator
        {
            public ResourceLink CreateInstance(int discriminator) => new ResourceLink();
            object IActivator.CreateInstance(int discriminator) => CreateInstance(discriminator);
            public void Write(ref Formatter f, ref ResourceLink x, Indexes i = default) => f.WriteClass<ResourceLink>(ref x, indexes: i);
            public bool Read(ref Parser p, ref ResourceLink x, Indexes i = default) => p.ReadClass<ResourceLink, Shapes>(ref x, indexes: i);
        }
    }
}
