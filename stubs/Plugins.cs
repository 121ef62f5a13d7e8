// Stand-ins for the game's plug-ins, not rebuilt: the ad service (C_StartGoogle), the rating
// dialogue (RateMePlugin) and the tweening namespace (DG.Tweening), which the scripts import and
// never call. Each prints what the real one would do.
using UnityEngine;

public static class C_StartGoogle
{
    public static void f_HideBanner() { Engine.Log("ad: banner hidden"); }
    public static void f_ShowBanner() { Engine.Log("ad: banner shown"); }
    public static void f_ShowInter() { Engine.Log("ad: interstitial shown"); }
}

namespace RateMePlugin
{
    public class RateMeModule
    {
        public static RateMeModule Instance { get; } = new RateMeModule();

        public void ShowDialogue(bool first, bool second)
        {
            Engine.Log("rating dialogue opens (" + first + ", " + second + ")");
        }
    }
}

// A namespace is seen from another assembly only through a type in it; this one holds no code.
namespace DG.Tweening { internal static class Namespace { } }
