// Stand-in for the Unity engine: SpaceAttribute, the inspector's gap above a field (a marker only).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
    }
}
