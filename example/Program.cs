using UnityEngine;
using UnityEngine.SceneManagement;
using Zaltanix.Zombies;

// Loads the main scene the way Unity does (a GameObject holding Main), reloads it when the game restarts,
// and plays ten seconds of frames at 30 frames a second; the game's log goes to stdout.
public static class Program
{
    public static int Main()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (mode == LoadSceneMode.Single)
                new GameObject("Main").AddComponent<Main>();
        };
        new GameObject("Main").AddComponent<Main>();
        for (int frame = 0; frame < 300; frame++)
            EngineLoop.Tick(1f / 30f);
        return 0;
    }
}
