// The host's part of the engine: loads the main scene, runs its first frame, then passes on the
// commands read from standard input until it ends.
MainScene.Load();
UnityEngine.Player.Frame();
string line;
while ((line = System.Console.ReadLine()) != null)
{
    MainScene.Command(line);
}
