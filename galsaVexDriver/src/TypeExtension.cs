/*
 * Reflection helpers: a cached default value for any type, and getting or setting a property by
 * name on an object's runtime type.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;

public static class TypeExtension
{
  static ConcurrentDictionary<Type, object> typeDefaults = new ConcurrentDictionary<Type, object>();

  public static object GetDefaultValue(this Type type)
  {
    // Reference types default to null.
    if (!type.GetTypeInfo().IsValueType) return null;

    // Default instances of value types are cached per type.
    return typeDefaults.GetOrAdd(type, Activator.CreateInstance);
  }

  public static T GetPropertyByName<T>(this object o, string propName)
  {
    // GetRuntimeProperty yields null for an unknown name, so this throws NullReferenceException; a
    // wrong T fails the cast.
    return (T)o.GetType().GetRuntimeProperty(propName).GetValue(o);
  }

  public static void SetPropertyByName(this object o, string propName, object value)
  {
    o.GetType().GetRuntimeProperty(propName).SetValue(o, value);
  }

}
