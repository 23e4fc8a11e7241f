/*
 * Writes coloured, type-labelled lines to the Unity console. It does so only while the preference
 * manager's DebugEnabled flag is set, so Manager.Preference must exist before any call.
 */
using UnityEngine;

namespace Managers
{
    public class DebugManager : MonoBehaviour
    {
        private bool CheckEnabled { get { return Manager.Preference.DebugEnabled; } }

        public void Display(string message, Globals.MessageType type)
        {
            if (CheckEnabled == false)
            {
                return;
            }

            string col;

            // Rich-text colour per type; Debug and any other value fall to green.
            switch (type)
            {
                case Globals.MessageType.Error:
                    col = "red";
                    break;
                case Globals.MessageType.Warning:
                    col = "orange";
                    break;
                case Globals.MessageType.Message:
                    col = "teal";
                    break;
                case Globals.MessageType.Success:
                    col = "cyan";
                    break;

                default:
                    col = "green";
                    break;
            }

            // A Warning, for example, prints as a bold orange WARNING: label followed by the
            // message.
            Debug.Log("<color=" + col + "><b>" + type.ToString().ToUpper() + ":</b></color> " + message);
        }

        public void Display(string message)
        {
            if (CheckEnabled == false)
            {
                return;
            }

            Display(message, Globals.MessageType.Debug);
        }

        public void Display(string format, params object[] obj)
        {
            if (CheckEnabled == false)
            {
                return;
            }

            // The enabled check above runs first, so no formatting happens when debug output is
            // off.
            string message = string.Format(format, obj);
            Display(message, Globals.MessageType.Debug);
        }
    }
}
