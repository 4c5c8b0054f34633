// Stands in for JsonFx (outside code that no registry here serves): hands on to System.Text.Json, public fields included.
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static T Deserialize< T >( string value )
		{
			return JsonSerializer.Deserialize< T >( value, new JsonSerializerOptions { IncludeFields = true } );
		}
	}
}
