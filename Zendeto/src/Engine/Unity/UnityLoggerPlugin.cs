/*
 * Sends engine log messages to the Unity console, adding a fixed tag and choosing the console
 * severity from the message type.
 */
using Zendeto.Log;
using System;
using UnityEngine;

namespace Zendeto.Engine.Unity {
    class UnityLoggerPlugin : LoggerPlugin {

        public void Log (Logger.Type type, String message) {

            switch(type) {
                case Logger.Type.SYSTEM:
                    Debug.Log ("ZendetoVR : " + message);
                    break;

                case Logger.Type.WARNING:
                    Debug.LogWarning ("ZendetoVR : " + message);
                    break;

                case Logger.Type.ERROR:
                    Debug.LogError ("ZendetoVR : " + message);
                    break;

                // DEBUG, SYSTEM and any unlisted type all go to plain Debug.Log. Only WARNING and
                // ERROR get their own console severity.
                case Logger.Type.DEBUG:
                    Debug.Log ("ZendetoVR : " + message);
                    break;

                default:
                    Debug.Log ("ZendetoVR : " + message);
                    break;
            }

        }
    }
}
