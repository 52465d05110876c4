// The start: loads the scene and plays the input script named on the command line, or the one on
// standard input.
using System;
using System.IO;

Scene.Load();
new Player(Console.Out).Play(args.Length > 0 ? File.OpenText(args[0]) : Console.In);
