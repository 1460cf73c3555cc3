using System;
using System.IO;
using ProtoBuf.Meta;

namespace GameEngine.NetWork.TCP
{
    /// <summary>
    /// Serializer of the core messages, over protobuf-net's default type model.
    /// </summary>
    public class ProtobufSerializer
    {
        public void Serialize(Stream dest, object value)
        {
            RuntimeTypeModel.Default.Serialize(dest, value);
        }

        public object Deserialize(Stream source, object value, Type type)
        {
            return RuntimeTypeModel.Default.Deserialize(source, value, type);
        }
    }
}
