// Stand-in for Unity's UnityScript runtime (UnityScript.Lang): the dynamic Array and the parse
// functions that converted scripts call.
using System;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : List<object>
	{
		public int length { get { return Count; } }

		public void push( object value ) { Add(value); }

		public void Push( object value ) { Add(value); }

		public System.Array ToBuiltin( Type type )
		{
			var builtin = System.Array.CreateInstance(type, Count);
			((System.Collections.ICollection)this).CopyTo(builtin, 0);
			return builtin;
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt( string value ) { return int.Parse(value); }

		public static float parseFloat( string value ) { return float.Parse(value); }
	}
}
