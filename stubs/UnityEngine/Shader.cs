// Stand-in for the Unity engine: Shader, found by name.
namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }
}
