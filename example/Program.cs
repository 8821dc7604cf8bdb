// The start: plays Unity's part for the launcher scene. It makes the launcher object with
// SceneLuncher and the Text it writes to, runs frames until the application quits or the
// requested level has loaded (at most 500 frames, ten simulated seconds), and prints what the
// Text shows and which level loaded.
using System;
using UnityEngine;
using UnityEngine.UI;

GameObject launcher = new GameObject("SceneLuncher");
SceneLuncher sceneLuncher = launcher.AddComponent<SceneLuncher>();
sceneLuncher.text = launcher.AddComponent<Text>();
string shown = null;
for (int frame = 0; frame < 500 && !Host.quitRequested && Application.loadedLevelName == null; frame++)
{
    Host.Frame();
    if (sceneLuncher.text.text != shown)
        Console.WriteLine(shown = sceneLuncher.text.text);
}
Console.WriteLine(Host.quitRequested ? "The launcher quit." : "Level loaded: " + (Application.loadedLevelName ?? "none"));
