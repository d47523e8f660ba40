// Stand-in for the UnityScript runtime helpers that the converted scripts call; the dynamic calls
// hand on to the Boo runtime's RuntimeServices.
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(System.Array array) => array.Length;
	}

	public static class UnityRuntimeServices
	{
		public static object Invoke(object target, string name, object[] args, System.Type scriptBaseType) =>
			RuntimeServices.Invoke(target, name, args);

		public static object GetProperty(object target, string name) => RuntimeServices.GetProperty(target, name);
	}
}
