/*
 * Serializer that hands back the same byte array in both directions.
 */
namespace WelneLio.Storage
{
    public class ThroughBinarySerializer : ISerializer<byte[], byte[]>
    {
        public byte[] Serialize(byte[] value) => value;

        public byte[] Deserialize(byte[] value) => value;
    }
}
