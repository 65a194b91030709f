using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class MonoBehaviourExtensions
{
    /// <summary>
    /// Methods of the script's class found with the flags that return exactly returnType and take
    /// exactly paramTypes, in order (null: no parameters).
    /// </summary>
    public static List<MethodInfo> GetMethods(this MonoBehaviour script, Type returnType, Type[] paramTypes, BindingFlags flags)
    {
        Type[] wanted = paramTypes ?? Type.EmptyTypes;
        return script.GetType().GetMethods(flags)
            .Where(x => x.ReturnType == returnType && x.GetParameters().Select(p => p.ParameterType).SequenceEqual(wanted))
            .ToList();
    }
}
