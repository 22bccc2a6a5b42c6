// Stand-in for the Unity engine: HideInInspector, the attribute that keeps a field out of the inspector (a marker only).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
