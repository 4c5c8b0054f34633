// Stands in for Unity (UnityEngine), which is not rebuilt here: the scene's objects and components with only
// the members that this project calls, and the messages (Awake, Start, Update) that Unity sends them by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static Object Instantiate( Object original )
		{
			// Only GameObjects can be copied here, since any other Object fails the cast, unlike
			// Unity, which instantiates any Object.
			GameObject copy = ( (GameObject)original ).Copy();
			copy.Awaken();
			return copy;
		}

		public static T[] FindObjectsOfType< T >()
		{
			return GameObject.Active().SelectMany( obj => obj.GetComponents< T >() ).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static List< GameObject > s_Roots = new List< GameObject >();
		private List< Component > m_Components = new List< Component >();
		private Transform m_Transform = new Transform();
		private bool m_Active = true;

		public GameObject( string name )
		{
			this.name = name;
			this.m_Transform.m_GameObject = this;
			s_Roots.Add( this );
		}

		public Transform transform
		{
			get{ return this.m_Transform; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = this.m_Transform.parent;
				return this.m_Active && ( parent == null ? s_Roots.Contains( this ) : parent.gameObject.activeInHierarchy );
			}
		}

		/// <summary>
		/// Names are matched whole, so a path with / finds nothing, unlike Unity's Find, which
		/// follows such a path.
		/// </summary>
		public static GameObject Find( string name )
		{
			return Active().FirstOrDefault( obj => obj.name == name );
		}

		public T AddComponent< T >() where T : Component, new()
		{
			T component = new T();
			component.m_GameObject = this;
			this.m_Components.Add( component );
			this.Awaken();
			return component;
		}

		public T GetComponent< T >()
		{
			return this.m_Components.OfType< T >().FirstOrDefault();
		}

		public T[] GetComponents< T >()
		{
			return this.m_Components.OfType< T >().ToArray();
		}

		public void SetActive( bool value )
		{
			this.m_Active = value;
			this.Awaken();
		}

		/// <summary>
		/// The active objects of the scene, parents before their children.
		/// </summary>
		internal static List< GameObject > Active()
		{
			List< GameObject > found = new List< GameObject >();
			foreach( GameObject root in s_Roots.ToArray() )
			{
				root.CollectActive( found );
			}
			return found;
		}

		private void CollectActive( List< GameObject > found )
		{
			if( this.m_Active )
			{
				found.Add( this );
				foreach( Transform child in this.m_Transform.m_Children.ToArray() )
				{
					child.gameObject.CollectActive( found );
				}
			}
		}

		/// <summary>
		/// Sends Awake to the behaviours that have not had it, once they are active in the scene.
		/// </summary>
		internal void Awaken()
		{
			if( this.activeInHierarchy )
			{
				List< GameObject > found = new List< GameObject >();
				this.CollectActive( found );
				foreach( MonoBehaviour behaviour in found.SelectMany( obj => obj.GetComponents< MonoBehaviour >() ) )
				{
					if( !behaviour.m_Awoken )
					{
						behaviour.m_Awoken = true;
						behaviour.Send( "Awake" );
					}
				}
			}
		}

		internal GameObject Copy()
		{
			GameObject copy = new GameObject( this.name );
			copy.m_Active = this.m_Active;
			foreach( Component component in this.m_Components )
			{
				Component clone = (Component)component.Clone();
				clone.m_GameObject = copy;
				copy.m_Components.Add( clone );
			}
			foreach( Transform child in this.m_Transform.m_Children )
			{
				child.gameObject.Copy().transform.parent = copy.transform;
			}
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get{ return this.m_GameObject; }
		}

		public Transform transform
		{
			get{ return this.m_GameObject.transform; }
		}

		public override string name
		{
			get{ return this.m_GameObject.name; }
			set{ this.m_GameObject.name = value; }
		}

		public T GetComponent< T >()
		{
			return this.m_GameObject.GetComponent< T >();
		}

		internal virtual object Clone()
		{
			// This is a shallow copy: a field that refers to an object of the original hierarchy
			// still refers to it in the clone, unlike Unity, which remaps such references to the
			// copies.
			return this.MemberwiseClone();
		}
	}

	public class Transform : Component
	{
		internal List< Transform > m_Children = new List< Transform >();
		private Transform m_Parent;

		public Transform parent
		{
			get{ return this.m_Parent; }
			set
			{
				if( this.m_Parent != null )
				{
					this.m_Parent.m_Children.Remove( this );
				}
				GameObject.s_Roots.Remove( this.gameObject );
				this.m_Parent = value;
				if( value != null )
				{
					value.m_Children.Add( this );
				}
				else
				{
					GameObject.s_Roots.Add( this.gameObject );
				}
			}
		}

		/// <summary>
		/// The child at a path of names with / between them.
		/// </summary>
		public Transform Find( string path )
		{
			Transform found = this;
			foreach( string name in path.Split( '/' ) )
			{
				found = found.m_Children.Find( child => child.name == name );
				if( found == null )
				{
					break;
				}
			}
			return found;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;

		internal override object Clone()
		{
			MonoBehaviour clone = (MonoBehaviour)base.Clone();
			clone.m_Awoken = false;
			clone.m_Started = false;
			return clone;
		}

		internal void Send( string message )
		{
			MethodInfo method = this.GetType().GetMethod( message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
			if( method != null )
			{
				method.Invoke( this, null );
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public enum RuntimePlatform
	{
		Android,
	}

	public static class Application
	{
		/// <summary>
		/// Raised by Quit: the start program ends its loop on it.
		/// </summary>
		public static event Action quitting;

		public static RuntimePlatform platform
		{
			// Always Android, unlike Unity, which reports the platform the player runs on.
			get{ return RuntimePlatform.Android; }
		}

		public static bool isEditor
		{
			// Always false, even where Unity would report the Editor.
			get{ return false; }
		}

		public static void Quit()
		{
			// Only raises quitting and stops nothing, unlike Unity, where the player shuts down.
			if( quitting != null )
			{
				quitting();
			}
		}
	}

	public static class Random
	{
		private static System.Random s_Random = new System.Random();

		public static int Range( int min, int max )
		{
			return s_Random.Next( min, max );
		}
	}

	public static class Debug
	{
		public static void Log( object message )
		{
			Console.WriteLine( message );
		}
	}

	public class TextAsset : Object
	{
		public TextAsset( string text )
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	public static class Resources
	{
		internal static Dictionary< string, Object > s_Assets = new Dictionary< string, Object >();

		/// <summary>
		/// A prefab that the scene put under this path, else the text file Resources/path.txt beside the program.
		/// </summary>
		public static Object Load( string path )
		{
			Object asset;
			if( s_Assets.TryGetValue( path, out asset ) )
			{
				return asset;
			}
			string file = Path.Combine( AppContext.BaseDirectory, "Resources", path + ".txt" );
			return File.Exists( file ) ? new TextAsset( File.ReadAllText( file ) ) : null;
		}
	}
}
