// Stands in for MiniJSON (outside code that no registry here serves): hands on to System.Text.Json.
public class MiniJSON
{
	public static string jsonEncode( object json )
	{
		return System.Text.Json.JsonSerializer.Serialize( json );
	}
}
