/*
 * Writes log messages to the console with a ZendetoVR prefix and picks a background colour for
 * each log level.
 */
using System;
using Zendeto.Metric;
using Zendeto.Log;

namespace Zendeto.Engine{
	public class DummyLoggerPlugin:LoggerPlugin{


		public void Log(Logger.Type type, string message){
				// The current background is saved here and restored after writing, so the colour
				// chosen for this message doesn't carry over.
				ConsoleColor oldBackgroundColor = Console.BackgroundColor;
				switch (type) {
					case Logger.Type.DEBUG:
						Console.BackgroundColor = ConsoleColor.Green;
			 			Console.Out.WriteLine ("ZendetoVR : "+ message);
						break;
					case Logger.Type.INFO:
						Console.BackgroundColor = ConsoleColor.Yellow;
			 			Console.Out.WriteLine ("ZendetoVR : "+ message);
						break;
					// Only warnings go to the error stream. Other levels, including any value that
					// reaches the default branch, go to standard output.
					case Logger.Type.WARNING:
						Console.BackgroundColor = ConsoleColor.Red;
				 		Console.Error.WriteLine ("ZendetoVR : "+ message);
						break;
		 			case Logger.Type.RELEASE:
						Console.BackgroundColor = ConsoleColor.Gray;
			 			Console.Out.WriteLine ("ZendetoVR : "+ message);
						break;
					default:
						Console.BackgroundColor = ConsoleColor.White;
			 			Console.Out.WriteLine ("ZendetoVR : "+ message);
						break;
				}
				Console.BackgroundColor = oldBackgroundColor;
		}

	};
}
