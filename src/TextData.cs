/*
 * Looks up display text by numeric ID in a table that is read once, on the first lookup, from the
 * TextData resource, and gives unknown IDs a placeholder instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextData
{
	//	=============================================================
	//	=============================================================
	//	Constant
	//	=============================================================
	//	=============================================================
	private const string RESOURCE_NAME		= "TextData";	// Resources/TextData.txt（1行に ID とテキスト）
	private const string UNKNOWN_TEXT		= "?????";

	//	=============================================================
	//	=============================================================
	//	Variable
	//	=============================================================
	//	=============================================================
	private static Dictionary< int, string >	m_Table		= null;

	//	=============================================================
	//	=============================================================
	//	Public method
	//	=============================================================
	//	=============================================================
	/// <summary>
	/// IDのテキストを取得する（無いIDは "?????"）
	/// </summary>
	public static string GetTextByID( int id )
	{
		if( m_Table == null )
		{
			m_Table = new Dictionary< int, string >();
			TextAsset asset = (TextAsset)Resources.Load( RESOURCE_NAME );
			foreach( string line in asset.text.Split( '\n' ) )
			{
				// Each line is an ID, a tab, then the text. TrimEnd drops the CR of CRLF files,
				// the limit of 2 keeps later tabs inside the text, and lines without a tab, such
				// as a blank last line, are skipped.
				string[] columns = line.TrimEnd( '\r' ).Split( '\t', 2 );
				if( columns.Length == 2 )
				{
					// A repeated ID keeps the text of its last line; an ID that is not an integer
					// makes int.Parse throw.
					m_Table[ int.Parse( columns[ 0 ] ) ] = columns[ 1 ];
				}
			}
		}
		string text;
		if( m_Table.TryGetValue( id, out text ) )
		{
			return text;
		}
		// The ID is appended, so a missing ID 42 gives "?????42".
		return UNKNOWN_TEXT + id;
	}
}
