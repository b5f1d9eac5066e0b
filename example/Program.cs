/*
 * Runs the game as a text console. Scene.Build makes the scene, and one Engine.Frame runs every
 * Start. Commands are then read line by line until input ends or Engine.running turns false. Each
 * command does one of three things: it sets Input's mouse fields, presses a named button through
 * Press, or advances time through Engine.Run. The screen is printed after every command. Press
 * calls the MainController method only if the button is found and interactable.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the engine's part. It builds the scene, runs the first frame, then turns each typed
/// command into the player's mouse and button input and prints the screen.
/// </summary>
public static class Program
{
    const string Help = "commands: restart | aim X Y | release | tower | scientist | exit | wait S";

    public static void Main()
    {
        // With the invariant culture, float.Parse reads "0.5" with a dot whatever the machine's
        // locale, and printed numbers use a dot as well.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        MainController main = Scene.Build();
        // The first frame runs Start on every component before any command, so the first printed
        // screen already shows the game's labels.
        Engine.Frame();
        Console.WriteLine(Help);
        PrintScreen();
        string line;
        while (Engine.running && (line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries stops repeated spaces from making empty words. An empty line
            // gives no words, so it falls to default and prints the help.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.Length > 0 ? words[0] : "")
            {
                case "restart": Press("ButtonRestart", main.ButtonRestart); break;
                case "aim" when words.Length == 3:
                    // The coordinates are screen pixels, the same ones PrintScreen shows for
                    // enemies. The button stays held through later commands until release, and a
                    // word that is not a number throws FormatException, which nothing here
                    // catches.
                    Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                    Input.mouseButtons[0] = true;
                    break;
                case "release": Input.mouseButtons[0] = false; break;
                case "tower": Press("ButtonFollower", main.tapbutton); break;
                case "scientist": Press("button_outScientist", main.tap_button_outScientist); break;
                case "exit": Press("ButtonExit", main.tap_button_exit); break;
                // Engine.Run turns seconds into frames: at the default 60 frames a second, "wait
                // 0.5" runs 30 frames.
                case "wait" when words.Length == 2: Engine.Run(float.Parse(words[1])); break;
                default: Console.WriteLine(Help); break;
            }
            PrintScreen();
        }
    }

    // A button that is hidden or not interactable takes no press.
    static void Press(string name, Action click)
    {
        GameObject button = GameObject.Find(name);
        // GameObject.Find only sees active objects in the scene, so a hidden button gives null and
        // the test fails before GetComponent is reached.
        if (button && button.GetComponent<Button>().interactable) click();
        else Console.WriteLine(name + " can't be pressed now");
    }

    static void PrintScreen()
    {
        Console.WriteLine("---");
        foreach (Text text in Object.FindObjectsOfType<Text>())
            if (text.text != "") Console.WriteLine(text.text);
        foreach (Button button in Object.FindObjectsOfType<Button>())
            Console.WriteLine("[" + button.gameObject.name + (button.interactable ? "]" : "] (can't be pressed)"));
        // Enemies are the children of the spawner's listenerUnitsPlace. Each position is turned
        // into screen pixels, so the numbers can be typed straight into an aim command.
        foreach (Transform enemy in Object.FindObjectOfType<SpawnEnemyController>().listenerUnitsPlace.transform)
        {
            Vector3 point = Camera.main.WorldToScreenPoint(enemy.position);
            Console.WriteLine($"{enemy.gameObject.name} at {point.x:0} {point.y:0}");
        }
    }
}
