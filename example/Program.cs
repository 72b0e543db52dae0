using System;
using System.IO;
using UnityEngine;

// Prefs are kept beside where the game runs, or in the folder that BOTTLES_SAVE_DIR names.
Application.persistentDataPath = Environment.GetEnvironmentVariable("BOTTLES_SAVE_DIR") ?? Path.Combine(Environment.CurrentDirectory, "saves");
Host.Load();
string line;
while ((line = Console.ReadLine()) != null)
	Host.Execute(line);
