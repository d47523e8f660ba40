using System;
using UnityEngine;

// Builds the demo scene, then plays the input lines from stdin until their end or Application.Quit.
Demo.Load();
string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
	Console.WriteLine(Demo.Play(line));
