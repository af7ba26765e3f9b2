// Plays the host's part: loads both plugins as the mod loader does in the game named by
// [BepInProcess], then does one thing the game does per line of standard input.
using System;
using System.Linq;
using SpriteTagFix;
using TMPro;
using UnityEngine;
using UnityEngine.Jobs;

var host = new GameObject("BepInEx_Manager");
host.AddComponent<TaaNullGuardPlugin>();
host.AddComponent<SpriteTagFixPlugin>();

var label = new GameObject("label").AddComponent<TMP_Text>();
var taa = new TransformAccessArray(new Transform[0], -1);

string line;
while ((line = Console.ReadLine()) != null)
{
    var space = line.IndexOf(' ');
    var verb = space < 0 ? line : line.Substring(0, space);
    var rest = space < 0 ? "" : line.Substring(space + 1);

    switch (verb)
    {
        case "text":
            label.text = rest;
            Console.WriteLine(label.text);
            continue;
        case "new":
            taa = new TransformAccessArray(Transforms(rest), -1);
            break;
        case "set":
            taa.SetTransforms(Transforms(rest));
            break;
        case "add" when Transforms(rest) is { Length: 1 } one:
            taa.Add(one[0]);
            break;
        default:
            Console.WriteLine("forms: text <anything> | new <name|-> ... | set <name|-> ... | add <name|->");
            continue;
    }
    Console.WriteLine(string.Join(" ", Enumerable.Range(0, taa.length).Select(i => taa[i].name)));
}

// A name makes a Transform on a GameObject of that name; "-" stands for a missing one.
static Transform[] Transforms(string names) => names.Split(' ', StringSplitOptions.RemoveEmptyEntries)
    .Select(name => name == "-" ? null : new GameObject(name).transform).ToArray();
