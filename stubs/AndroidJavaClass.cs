// Stands in for Unity's AndroidJavaClass and the Java class behind it, the UC game SDK (a sign-in and billing
// service, not rebuilt): each call is printed and kept as class.method(args), and none is answered. The SDK's
// results reach the game only as messages, so a payment stays unpaid unless such a message says otherwise.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaClass : IDisposable
	{
		public static List< string > calls = new List< string >();
		private string m_ClassName;

		public AndroidJavaClass( string className )
		{
			this.m_ClassName = className;
		}

		public void CallStatic( string methodName, params object[] args )
		{
			string call = this.m_ClassName + "." + methodName + "(" + string.Join( ", ", args ) + ")";
			calls.Add( call );
			Console.WriteLine( call );
		}

		public void Dispose()
		{
		}
	}
}
