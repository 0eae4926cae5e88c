/*
 * Starts one race from the command-line arguments, then reads standard input a line at a time and
 * turns each line into one action on the running race. Each action goes through Race, Input,
 * PlayerPrefs, Advertisement or the current Race.Ski. The loop ends when input runs out or once
 * Application.quitAsked is set. Any command not in the switch is looked up by reflection as a
 * parameterless public method of JetSkiControls, so each such method works as an on-screen button.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The start: dotnet run --project example -- MODE LEVEL [BOAT], then one command a line on
/// standard input (see README.md).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // args[0] is the mode and args[1] the level. The optional args[2] is the boat and defaults
        // to 0. Missing or non-numeric first arguments throw before any race exists.
        Race.Start(int.Parse(args[0]), int.Parse(args[1]), args.Length > 2 ? int.Parse(args[2]) : 0);
        string line;
        // quitAsked can be set in the middle of a run command, for example by Escape during a
        // frame, so it is checked before each line is read.
        while (!Application.quitAsked && (line = Console.ReadLine()) != null)
        {
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0)
            {
                continue;
            }
            switch (word[0])
            {
                case "pref": PlayerPrefs.SetInt(word[1], int.Parse(word[2])); break;
                // With InvariantCulture, "1.5" parses as one and a half seconds whatever the
                // machine's locale is.
                case "run": Race.Run(float.Parse(word[1], CultureInfo.InvariantCulture), true); break;
                case "tap": Input.Tap(); break;
                case "key": Input.Press(Enum.Parse<KeyCode>(word[1])); break;
                case "hold": Input.Hold(Enum.Parse<KeyCode>(word[1])); break;
                case "release": Input.Release(Enum.Parse<KeyCode>(word[1])); break;
                case "tilt": Input.acceleration = new Vector3(float.Parse(word[1], CultureInfo.InvariantCulture), 0, 0); break;
                // The tag is the last word, so "hit child Boundary" hits a child part of a
                // Boundary-tagged object, and "hit Boundary" hits the tagged object itself.
                case "hit": Race.Hit(word[^1], word[1] == "child"); break;
                case "finish": Race.Ski.MissionAccomplished = true; break;
                case "ads": Advertisement.ready = word[1] == "ready"; break;
                default:
                    // DeclaredOnly leaves out inherited methods such as Invoke. A method that
                    // takes parameters is refused along with unknown names.
                    MethodInfo button = typeof(JetSkiControls).GetMethod(word[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    if (button == null || button.GetParameters().Length > 0)
                    {
                        Console.WriteLine($"unknown command: {word[0]}");
                    }
                    else
                    {
                        button.Invoke(Race.Ski, null);
                    }
                    break;
            }
        }
        if (Application.quitAsked)
        {
            Console.WriteLine("quit asked: the application closes");
        }
    }
}
