/*
 * Reflection helpers that look up custom attributes of type T on a type, on an object's runtime
 * type, or on the method behind a delegate. Every lookup passes inherit = true, so attributes
 * declared on base types also count. The object variants forward obj.GetType() to the type
 * variants, and the Get variants return the first match or null.
 */
using System;
using System.Linq;
using System.Reflection;

public static class AttributeHelper
{
  public static bool TypeHasAttribute<T>(this Type t) where T : class
  {
    return t.GetTypeInfo().GetCustomAttributes(typeof(T), true).Any();
  }

  public static bool ObjHasAttribute<T>(this object obj) where T : class
  {
    return TypeHasAttribute<T>(obj.GetType());
  }

  public static T GetTypeAttribute<T>(this Type t) where T : class
  {
    var attrs = t.GetTypeInfo().GetCustomAttributes(typeof(T), true);
    if (attrs.Any())
    {
      return attrs.First() as T;
    }
    return null;
  }

  public static T GetObjAttribute<T>(this object obj) where T : class
  {
    return GetTypeAttribute<T>(obj.GetType());
  }

  public static bool MethodHasAttribute<T>(this Delegate method) where T : class
  {
    return method.GetMethodInfo().GetCustomAttributes(typeof(T), true).Any();
  }

  public static T GetMethodAttribute<T>(this Delegate method) where T : class
  {
    var attrs = method.GetMethodInfo().GetCustomAttributes(typeof(T), true);
    if (attrs.Any())
    {
      return attrs.First() as T;
    }
    return null;
  }
}
