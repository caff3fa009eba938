/*
 * Converts objects to and from JSON for a given type using DataContractJsonSerializer.
 * EspfClientProcessor uses it for requests and replies.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Evolis
{
    public class SerializationTools
    {
        public static string jsonSerialize(object obj, Type type)
        {
            System.IO.MemoryStream stream = new MemoryStream();
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(type);
            serializer.WriteObject(stream, obj);

            // Rewinds the stream the serializer has just written, so the reader starts at the
            // beginning.
            stream.Position = 0;
            StreamReader sr = new StreamReader(stream);
            return sr.ReadToEnd();
        }
        public static object jsonDeserialize(string objectData, Type type)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(type);
            object obj;
            // The input text is encoded as UTF-8 bytes for the serializer to read.
            using (System.IO.MemoryStream memorystream = new MemoryStream(Encoding.UTF8.GetBytes(objectData)))
            {
                obj = serializer.ReadObject(memorystream);
            }
            return obj;
        }
    }
}
