// Stands in for the Unity player and the game's scene, engine content that is not written here: the scene is built
// as blank placeholders with just the names and components that the scripts look up, and its frames are run.
using System;
using UnityEngine;

public static class UnityPlayer
{
	public const float FRAME_TIME = 0.1f;

	/// <summary>
	/// Replaces the scene with a new one and puts the dialog's prefab where Resources.Load finds it.
	/// </summary>
	public static void LoadScene()
	{
		GameObject.s_Roots.Clear();

		GameObject prefab = new GameObject( "maintenance_text" );
		GameObject.s_Roots.Remove( prefab );
		prefab.AddComponent< ObnerenAnimation >();
		prefab.AddComponent< TweenColorObneren >().enabled = false;
		prefab.AddComponent< TweenColorObneren >().enabled = false;
		AddChild( prefab, "title" ).AddComponent< UILabel >();
		AddChild( prefab, "ok_btn" ).AddComponent< CommonButton >();
		AddChild( AddChild( AddChild( prefab, "scroll_panel" ), "scroll_grid" ), "text" ).AddComponent< UILabel >();
		Resources.s_Assets[ "_PERMANENT/UI/prefab/maintenance_text" ] = prefab;

		new GameObject( "fadePanel" );
		new GameObject( "maintenance_dialog" ).AddComponent< MaintenanceManager >();
		new GameObject( "PlatformsUnity" ).AddComponent< PlatformsUnity >();
		new GameObject( "TitleManager" ).AddComponent< TitleManager >();
	}

	/// <summary>
	/// Runs frames for this much game time: Start once before a behaviour's first Update, then Update,
	/// on enabled behaviours whose object and parents are active.
	/// </summary>
	public static void Run( float seconds )
	{
		for( int frame = (int)Math.Round( seconds / FRAME_TIME ); frame > 0; frame-- )
		{
			Time.deltaTime = FRAME_TIME;
			foreach( GameObject obj in GameObject.Active() )
			{
				foreach( MonoBehaviour behaviour in obj.GetComponents< MonoBehaviour >() )
				{
					if( behaviour.enabled && obj.activeInHierarchy )
					{
						if( !behaviour.m_Started )
						{
							behaviour.m_Started = true;
							behaviour.Send( "Start" );
						}
						behaviour.Send( "Update" );
					}
				}
			}
		}
	}

	private static GameObject AddChild( GameObject parent, string name )
	{
		GameObject child = new GameObject( name );
		child.transform.parent = parent.transform;
		return child;
	}
}
