/*
 * Deserializes JSON with Newtonsoft.Json through one shared settings object that registers a
 * converter for ReactiveProperty<>. The converter reads the JSON value as the property's type
 * argument and wraps it by calling the constructor that takes that value. Writing is refused, so
 * these settings can only read.
 */
using System;
using Newtonsoft.Json;
using zaltanix.corebase;

namespace zaltanix.json
{
    public class JsonSystem : IJsonSystem
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { Converters = { new ReactivePropertyConverter() } };

        public T DeserializeObject< T >( string json )
        {
            return JsonConvert.DeserializeObject< T >( json, Settings );
        }

        private class ReactivePropertyConverter : JsonConverter
        {
            public override bool CanConvert( Type objectType )
            {
                return objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof( ReactiveProperty<> );
            }

            public override object ReadJson( JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer )
            {
                // For ReactiveProperty<int> and JSON 5, this reads 5 as an int and then calls new
                // ReactiveProperty<int>(5); existingValue is ignored.
                return Activator.CreateInstance( objectType, serializer.Deserialize( reader, objectType.GetGenericArguments()[ 0 ] ) );
            }

            public override bool CanWrite => false;

            public override void WriteJson( JsonWriter writer, object value, JsonSerializer serializer )
            {
                throw new NotSupportedException();
            }
        }
    }
}
