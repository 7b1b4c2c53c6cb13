using System;

//Marks a static method as a callback invoked from native code
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
	/// <summary>
	/// The type argument is discarded; only the attribute's presence on a method carries
	/// information.
	/// </summary>
	public MonoPInvokeCallbackAttribute(Type type)
	{
	}
}//class MonoPInvokeCallbackAttribute
