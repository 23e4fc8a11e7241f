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
		private global::System.Random random;

		public Toolbox(){
			randomSeed = (int) DateTime.Now.ToBinary ();
			random = new global::System.Random(randomSeed);
		}

		public string RandomString(int length) {
			const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			// One generator for this Toolbox's lifetime, so each call goes on with its sequence.
			// Picks length characters, each from the 36 uppercase letters and digits; length 0
			// gives an empty string.
			return new string(Enumerable.Repeat(chars, length)
				.Select(s => s[random.Next(s.Length)]).ToArray());
		}
	}
}
