/*
 * Gives one lazily created loader whose AssetLoadObject instantiates a Resources prefab, renames
 * the copy and attaches it under a parent.
 */
using UnityEngine;

public class GameLoader
{
	//	=============================================================
	//	=============================================================
	//	Variable
	//	=============================================================
	//	=============================================================
	private static GameLoader	m_Instance		= null;

	//	=============================================================
	//	=============================================================
	//	Public method
	//	=============================================================
	//	=============================================================
	public static GameLoader Instance()
	{
		if( m_Instance == null )
		{
			m_Instance = new GameLoader();
		}
		return m_Instance;
	}

	/// <summary>
	/// プレハブを読み込んで生成し、名前を付けて親の下に置く
	/// </summary>
	public GameObject AssetLoadObject( string path, Transform parent, string name )
	{
		// The cast assumes the asset at path is a GameObject prefab; Resources.Load gives null for
		// a path that holds no asset.
		GameObject obj = (GameObject)Object.Instantiate( Resources.Load( path ) );
		obj.name = name;
		// In Unity, assigning parent keeps the object's world position rather than its local one.
		obj.transform.parent = parent;
		return obj;
	}
}
