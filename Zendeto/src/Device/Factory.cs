/*
 * Picks one HMD implementation when the factory is constructed and keeps it in a device list with
 * one entry. DetectAllDevices tries Oculus, then GearVR, then Cardboard. It moves to the next one
 * when a constructor throws and ends with DummyHMD, so Hmd is set once construction returns.
 */
using System;
using System.Collections.Generic;
using Zendeto.Metric;
using Zendeto.Log;

namespace Zendeto.Device
{
	internal class Factory{
		List<Device> devices;
		#region
		HMD hmd;
		#endregion

		public Factory (Zendeto.Engine.Engine engine)
		{
			devices = new List<Device>();
			DetectAllDevices (engine);
		}

		private void DetectAllDevices(Zendeto.Engine.Engine engine){
			try{
				hmd = new OculusHMD();
				Log.Logger.Instance.Log(Log.Logger.Type.DEBUG, "Oculus SDK detected");
			}catch(Exception){
				try{
					// GearVR and Cardboard both receive the engine's system ID, so an exception
					// from GetSystemID also moves on to the next fallback.
					hmd = new GearVRHMD(engine.GetSystemID());
					Log.Logger.Instance.Log(Log.Logger.Type.DEBUG, "GearVR SDK detected");
				}catch(Exception){
					try{
						hmd = new CardboardHMD(engine.GetSystemID());
						Log.Logger.Instance.Log(Log.Logger.Type.DEBUG, "Cardboard SDK detected");
					}catch(Exception){
						Log.Logger.Instance.Log(Log.Logger.Type.WARNING, "No VR HMD SDK detected, please import one in your project");
						hmd = new DummyHMD();
					}
				}
            }
            
			devices.Add (hmd);
		}

		public List<Device> GetAllDevice(){
			return devices;
		}

		public HMD Hmd{
			get{
				return hmd;
			}
		}

	}

}
