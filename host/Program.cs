// The start: does the engine player's part for the game's scripts on the engine stand-in. It lays
// out the scenes, runs frames of 1/60 s, and takes taps, keys, button clicks and contacts as
// commands typed one per line. Run it from the repository's root, where Assets/ is.
using System;
using System.Globalization;
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Register must come first: it installs the scene loader and the prefabs that scripts load through
// Resources.
Scenes.Register();
Console.WriteLine("Commands: scene NAME, tap X Y, key Escape, click OBJECT METHOD, hit NAME, wait SECONDS, show, quit");
string line;
// The loop ends on Application.Quit from a script, at end of input, or on the line "quit".
while (!Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // A failing command, such as a number that does not parse or an unknown key name, prints its
    // exception, and the loop goes on.
    try
    {
        Command(words);
    }
    catch (Exception e)
    {
        Console.WriteLine($"{e.GetType().Name}: {e.Message}");
    }
}
// As Unity does on quit.
PlayerPrefs.Save();

static void Command(string[] words)
{
    // Commands are matched by name plus argument count, so "tap 3 4" becomes "tap 2". A wrong
    // count falls through to the unknown-command message.
    string command = words.Length == 0 ? "" : words[0] + " " + (words.Length - 1);
    if (command == "show 0")
    {
        Show();
        return;
    }
    if (command == "wait 1")
    {
        Engine.Run(Number(words[1]));
        return;
    }
    if (command == "scene 1" && Scenes.Names.Contains(words[1])) SceneManager.LoadScene(words[1]);
    else if (command == "tap 2")
    {
        // Input holds only for the next Step, which clears it at the end of the frame.
        Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f);
        Input.mouseDown = true;
    }
    else if (command == "key 1") Input.keyDown = Enum.Parse<KeyCode>(words[1]);
    else if (command == "click 2") Find(words[1])?.SendMessage(words[2]);
    else if (command == "hit 1") Scenes.Hit(words[1]);
    else
    {
        Console.WriteLine(command.StartsWith("scene") ? "no such scene; scenes: " + string.Join(", ", Scenes.Names) : "unknown command: " + string.Join(" ", words));
        return;
    }
    // Every accepted command except show and wait runs one frame of 1/60 s, so scripts see the
    // input. Wait instead runs round(seconds × 60) frames, so 0.5 gives 30.
    Engine.Step();
}

// The invariant culture makes "0.5" parse the same under any locale.
static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

static GameObject Find(string name)
{
    GameObject found = GameObject.Find(name);
    if (found == null) Console.WriteLine("no object named " + name);
    return found;
}

static void Show()
{
    foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.enabled)) Console.WriteLine($"text {text.gameObject.name}: {text.text}");
    foreach (Slider slider in Object.FindObjectsOfType<Slider>()) Console.WriteLine($"slider {slider.gameObject.name}: {slider.value} of {slider.maxValue}");
    // Images are listed as parent/child because both promo prefabs name their picture child Pic,
    // so only the parent tells them apart.
    foreach (Image image in Object.FindObjectsOfType<Image>())
        Console.WriteLine($"image {image.transform.parent.gameObject.name}/{image.gameObject.name}: " + (image.sprite == null ? "empty" : $"picture {image.sprite.texture.width}x{image.sprite.texture.height}"));
    Console.WriteLine("objects: " + string.Join(", ", Object.FindObjectsOfType<Transform>().Select(t => t.gameObject.name)));
}
