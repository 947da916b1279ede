// The host's part: builds the scenes, loads main_menu and runs the typed commands, one a line.
using System;
using UnityEngine;

Host.Start();
for (string line; !Engine.quit && (line = Console.ReadLine()) != null; )
	Host.Run(line);
