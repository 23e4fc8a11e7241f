using UnityEngine;
using System;
using System.Linq;

namespace Zendeto{
	/*

		toolbox
		to help doing small stuff easyly

	*/
	public class Toolbox {

		private int randomSeed;

		public Toolbox(){
			randomSeed = (int) DateTime.Now.ToBinary ();
		}

		public string RandomString(int length) {
			const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			// A new Random with the same seed every call, so equal lengths give the same string on
			// each call for this Toolbox's lifetime.
			var random = new global::System.Random(randomSeed);
			// Picks length characters, each from the 36 uppercase letters and digits; length 0
			// gives an empty string.
			return new string(Enumerable.Repeat(chars, length)
				.Select(s => s[random.Next(s.Length)]).ToArray());
		}
	}
}
