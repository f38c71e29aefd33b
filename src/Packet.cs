/*
 * Writes and reads protocol messages on a stream with BinaryFormatter and no length prefix, so
 * message boundaries come from the formatter's own encoding. Reads go through ProtoBinder, which
 * resolves each serialized type name. It refuses any type outside the assembly that defines
 * ProtoBase, except arrays and List<T> of allowed types. A stream that names another type fails to
 * deserialize, and RecvCommand reports that as null, just as it does for end of stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace ObdaRio
{
    // 패킷을 클래스다.
    class Packet
    {
        // 데이터를 스트림으로 변환하여 보낸다.
        static public bool SendCommand(ProtoBase cmd, Stream StreamData)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(StreamData, cmd);
            StreamData.Flush();
            return true;
        }

        static public ProtoBase RecvCommand(Stream RecvData)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new ProtoBinder();
            try { return (ProtoBase)formatter.Deserialize(RecvData); }
            catch (SerializationException) { return null; }   // 스트림의 끝 또는 허용되지 않은 타입
        }
    }

    // 프로토콜 어셈블리의 타입만 역직렬화를 허용한다.
    sealed class ProtoBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type == null || !IsAllowed(type))
                throw new SerializationException("Type not allowed: " + typeName);
            return type;
        }

        static bool IsAllowed(Type type)
        {
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (type.Assembly == typeof(ProtoBase).Assembly)
                return true;
            // A List<T> passes only if T itself passes, checked recursively in the same way as
            // array elements.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return IsAllowed(type.GetGenericArguments()[0]);
            return false;
        }
    }
}
