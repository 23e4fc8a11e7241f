/*
 * Builds the engine once, at construction. It prefers the Unity engine and falls back to
 * DummyEngine with a warning when that constructor throws. The public field and the property
 * return the same engine.
 */
using Zendeto.Engine.Unity;
using Zendeto.Log;
using System;
namespace Zendeto.Engine{
	/*
			Simple class that handle all engines
	*/
	public class Factory{
		#region properties

		public Engine engine;

		#endregion
		
		public Factory(){
			
			DetectEngine();
		}
		private void DetectEngine(){
			try{
				engine = new Unity.UnityEngine();
			}catch(Exception){
				Log.Logger.Instance.Log(Log.Logger.Type.WARNING, "No Game Engine detected");
				engine = new DummyEngine();
			}
		}

		public Engine Engine{
			get{
				return engine;
			}
		}
	}
}
