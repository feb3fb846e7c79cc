// Stand-in for UnityEngine's HideInInspector: a marker with no effect.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
