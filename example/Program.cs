/*
 * Builds the level, prints each object's name and world position, plays the intro, then reads
 * standard input until it ends. Each line is parsed into a frame count, a mouse position and held
 * keys, played, and followed by one status line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: builds the level, prints it, plays the intro, then runs a line of standard input a
/// frame and prints what a player would see after each line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Level level = new Level();
        foreach (GameObject placed in Engine.objects)
        {
            Console.WriteLine(placed.name + " " + placed.transform.position);
        }
        level.PlayIntro();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames = 1;
            List<KeyCode> keys = new List<KeyCode>();
            for (int i = 0; i < words.Length; i++)
            {
                string[] xy = words[i].Split(',');
                // Only the first word may be a count, so "3 W" runs three frames with W held,
                // while "W 3" skips the 3. A line without a count runs one frame.
                if (i == 0 && int.TryParse(words[i], out int count))
                {
                    frames = count;
                }
                else if (xy.Length == 2 && float.TryParse(xy[0], CultureInfo.InvariantCulture, out float x)
                    && float.TryParse(xy[1], CultureInfo.InvariantCulture, out float y))
                {
                    // A word such as 40,10 sets the mouse position, which stays in effect for
                    // later lines; if a line has several, the last one wins.
                    Input.mousePosition = new Vector3(x, y, 0);
                }
                else if (Enum.IsDefined(typeof(KeyCode), words[i]))
                {
                    // Names are matched exactly, case included, so "LeftShift" works and
                    // "leftshift" is skipped.
                    keys.Add(Enum.Parse<KeyCode>(words[i]));
                }
                else
                {
                    Console.Error.WriteLine("unknown word skipped: " + words[i]);
                }
            }
            level.Play(frames, keys.ToArray());
            Console.WriteLine(level.Status());
        }
    }
}
