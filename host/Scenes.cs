using UnityEngine;

namespace Host
{
    /// <summary>The scenes of the build, the layers of the project's settings and the Resources.</summary>
    public static class Scenes
    {
        static bool resourcesMade;

        public static void Register()
        {
            LayerMask.Declare("GlobalTrigger", 8);
            LayerMask.Declare("Bounds", 9);
            EngineHost.RegisterScene(0, "Menu", MenuScene.Build);
            EngineHost.RegisterScene(1, "Game", GameScene.Build);
            if (resourcesMade) return;
            resourcesMade = true;
            EngineHost.Build(MenuScene.Resources);
            EngineHost.Build(GameScene.Resources);
        }
    }
}
