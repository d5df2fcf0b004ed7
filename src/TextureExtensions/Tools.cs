/*
 * Sends a message to Unity's console at a level: errors and warnings go to their own calls, and
 * any other LogType falls through to a plain Debug.Log.
 */
using UnityEngine;

namespace VacuumShaders.TextureExtensions
{
    public static class Tools
    {
        /// <summary>
        /// Writes to Unity's console at the given level.
        /// </summary>
        public static void ConsoleDebug(LogType _logType, string _message)
        {
            switch (_logType)
            {
                case LogType.Error: Debug.LogError(_message); break;
                case LogType.Warning: Debug.LogWarning(_message); break;
                default: Debug.Log(_message); break;
            }
        }
    }
}
