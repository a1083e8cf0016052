namespace WelneLio.Resource
{
    /// <summary>
    /// A provider group with an optional display name.
    /// </summary>
    public class ResourceManager : ResourceProviderGroup
    {
        public string Name { get; set; }

        public ResourceManager()
            : this(null)
        {
        }

        public ResourceManager(string name)
        {
            Name = name;
        }
    }
}
