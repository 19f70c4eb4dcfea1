/*
 * Thin static front end over LitJson's JsonMapper for turning text, streams and JsonData nodes
 * into objects and back. The stream overloads read or write the whole content as one string and
 * dispose their reader or writer, which also closes the stream.
 */
using System.IO;
using LitJson;

namespace gartaVel.Engine.Serialize
{
	public static class JsonSerializer
	{
		public static T Deserialize<T>( Stream stream )
		{
			// Disposing the StreamReader also closes the caller's stream, so it cannot be read
			// again afterwards.
			using( StreamReader reader = new StreamReader( stream ) )
			{
				string text = reader.ReadToEnd();
				
				return Deserialize<T>( text );
			}
		}
		
		public static object Deserialize( Stream stream, System.Type type )
		{
			using( StreamReader reader = new StreamReader( stream ) )
			{
				string text = reader.ReadToEnd();
				
				return Deserialize( text, type );
			}
		}
		
		public static T Deserialize<T>( string text )
		{
			return JsonMapper.ToObject<T>( text );
		}
		
		public static object Deserialize( string text, System.Type type )
		{
			return JsonMapper.ToObject( text, type );
		}
		
		public static JsonData Deserialize( string text )
		{
			return JsonMapper.ToObject( text );
		}
		
		public static void Serialize( object value, Stream stream )
		{
			string jsonString = JsonMapper.ToJson( value );

			// UTF8Encoding(false) writes no byte-order mark, so the stream holds only the JSON
			// bytes.
			using( StreamWriter writer = new StreamWriter( stream, new System.Text.UTF8Encoding( false ) ) )
			{
				if( writer != null )
				{
					writer.Write( jsonString );
				}
			}
		}
		
		public static string Serialize( object value )
		{
			return JsonMapper.ToJson( value );
		}

		public static object ParseJsonData( this JsonData jsonData, System.Type type )
		{
			// Tries the direct conversion on the node first; only if that yields null does it
			// write the node back to JSON and map it to the requested type.
			object castedData = jsonData.GetValue( type );
			
			if( castedData != null )
			{
				return castedData;
			}
			
			return Deserialize( jsonData.ToJson(), type );
		}

		public static T ParseJsonData<T>( this JsonData jsonData )
		{
			object castedData = ParseJsonData( jsonData, typeof( T ) );
			
			// A null result becomes default(T), e.g. 0 for int, while a non-null value of the
			// wrong type makes the cast throw.
			if( castedData != null )
			{
				return (T)castedData;
			}

			return default( T );
		}
	}
}
