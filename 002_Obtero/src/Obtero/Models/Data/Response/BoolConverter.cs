/*
 * Converts bools to and from a 1/0 JSON form: writing emits 1 for true and 0 for false.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  public class BoolConverter : JsonConverter
  {
    public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
    {
      writer.WriteValue ( (bool)value ? 1 : 0 );
    }

    public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      // A JSON null throws ArgumentException rather than yielding false.
      if ( reader.Value == null ) {
        throw new ArgumentException ( "this conveter do not parmit null value." );
      }
      // This compares text, so 1 and "1" give true, while 0, 2 and JSON true (text "True") give
      // false.
      return reader.Value.ToString () == "1";
    }

    public override bool CanConvert( Type objectType )
    {
      return objectType == typeof ( bool );
    }
  }
}
