// Stand-in for the Unity engine: Application, the streaming assets path.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string s_StreamingAssets;
        public static string streamingAssetsPath => s_StreamingAssets ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }
}
