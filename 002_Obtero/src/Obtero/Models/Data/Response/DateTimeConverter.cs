/*
 * Converts DateTime and nullable DateTime through text, using ToString when writing and
 * DateTime.Parse when reading, both under the current culture.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
  public class DateTimeConverter : JsonConverter
  {
    public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
    {
      writer.WriteValue ( ((DateTime)value).ToString () );
    }

    public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      // A JSON null becomes null for DateTime? and DateTime.MinValue for plain DateTime.
      if ( reader.Value == null ) {
        if ( objectType == typeof ( DateTime? ) ) {
          return null;
        }
        return DateTime.MinValue;
      }
      // Text that the parser cannot read throws a FormatException.
      return DateTime.Parse ( reader.Value.ToString () );
    }

    public override bool CanConvert( Type objectType )
    {
      return objectType == typeof ( DateTime ) || objectType == typeof ( DateTime? );
    }
  }
}
