// The start program plays the Unity player's part: it loads the scene, then delivers each line of standard input,
// "<object> <method> [arguments]", as Unity delivers SendMessage, the SDK's UnitySendMessage and NGUI's tap, runs
// one second of frames and prints the labels and buttons that a player would see.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		bool quit = false;
		Application.quitting += () => quit = true;
		UnityPlayer.LoadScene();
		UnityPlayer.Run( 1.0f );
		string line;
		while( !quit && ( line = Console.ReadLine() ) != null )
		{
			string[] words = line.Split( ' ', 3, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries );
			if( words.Length == 0 )
			{
				continue;
			}
			try
			{
				Deliver( words[ 0 ], words.Length > 1 ? words[ 1 ] : string.Empty, words.Length > 2 ? words[ 2 ] : string.Empty );
			}
			catch( Exception e )
			{
				Console.WriteLine( ( e.InnerException ?? e ).Message );
			}
			UnityPlayer.Run( 1.0f );
			Show();
		}
	}

	/// <summary>
	/// Calls the method, or sets or prints the property or public field, of that name on the object's components,
	/// or where no object has that name, on the class of that name.
	/// </summary>
	private static void Deliver( string objectName, string name, string rest )
	{
		GameObject obj = GameObject.Find( objectName );
		Type type = typeof( UnityPlayer ).Assembly.GetType( objectName );
		if( obj == null && type == null )
		{
			throw new ArgumentException( "no object or class named " + objectName );
		}
		bool delivered = false;
		foreach( object target in obj != null ? obj.GetComponents< Component >() : new object[] { null } )
		{
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | ( target == null ? BindingFlags.Static : BindingFlags.Instance );
			Type targetType = target == null ? type : target.GetType();
			MethodInfo[] methods = targetType.GetMethods( flags );
			MethodInfo method = methods.FirstOrDefault( m => m.Name == name ) ?? methods.FirstOrDefault( m => m.Name == ( rest.Length == 0 ? "get_" : "set_" ) + name );
			FieldInfo field = targetType.GetField( name, flags & ~BindingFlags.NonPublic );
			if( method != null )
			{
				object value = method.Invoke( target, Arguments( method.GetParameters(), rest ) );
				if( method.ReturnType != typeof( void ) )
				{
					Console.WriteLine( value );
				}
			}
			else if( field != null && rest.Length == 0 )
			{
				Console.WriteLine( field.GetValue( target ) );
			}
			else if( field != null )
			{
				field.SetValue( target, Convert.ChangeType( rest, field.FieldType, CultureInfo.InvariantCulture ) );
			}
			delivered |= method != null || field != null;
		}
		if( !delivered )
		{
			throw new ArgumentException( "no method, property or field " + name + " on " + objectName );
		}
	}

	/// <summary>
	/// The words of the line converted to the parameters' types: a last string takes the rest of the line,
	/// a last params object[] the rest of the words.
	/// </summary>
	private static object[] Arguments( ParameterInfo[] parameters, string rest )
	{
		object[] values = new object[ parameters.Length ];
		for( int i = 0; i < parameters.Length; i++ )
		{
			bool last = i == parameters.Length - 1;
			if( last && parameters[ i ].IsDefined( typeof( ParamArrayAttribute ) ) )
			{
				values[ i ] = rest.Split( ' ', StringSplitOptions.RemoveEmptyEntries ).Cast< object >().ToArray();
				break;
			}
			if( rest.Length == 0 )
			{
				throw new ArgumentException( "too few arguments: " + parameters.Length + " wanted" );
			}
			string[] words = last && parameters[ i ].ParameterType == typeof( string ) ? new string[] { rest } : rest.Split( ' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries );
			values[ i ] = Convert.ChangeType( words[ 0 ], parameters[ i ].ParameterType, CultureInfo.InvariantCulture );
			rest = words.Length > 1 ? words[ 1 ] : string.Empty;
		}
		return values;
	}

	/// <summary>
	/// Prints each active label with its path and text, and each active button.
	/// </summary>
	private static void Show()
	{
		foreach( MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType< MonoBehaviour >() )
		{
			if( behaviour is UILabel || behaviour is CommonButton )
			{
				string path = behaviour.name;
				for( Transform parent = behaviour.transform.parent; parent != null; parent = parent.parent )
				{
					path = parent.name + "/" + path;
				}
				Console.WriteLine( behaviour is UILabel ? path + ": " + ( (UILabel)behaviour ).text : path + " [button]" );
			}
		}
	}
}
