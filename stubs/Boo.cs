// Stand-in for the Boo language runtime (not Boo.Lang itself): the RuntimeServices helper the
// compiled scripts call.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// A new array of elementType: lhs's items, then rhs's.
		public static Array AddArrays(Type elementType, Array lhs, Array rhs)
		{
			var r = Array.CreateInstance(elementType, lhs.Length + rhs.Length);
			Array.Copy(lhs, r, lhs.Length);
			Array.Copy(rhs, 0, r, lhs.Length, rhs.Length);
			return r;
		}
	}
}
