/*
 * A dirty-tracked, resettable data holder that stores no fields of its own.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class TaskData :DataDirtyHandler, IResetHandler
    {
        public void SetDefaultValue()
        {
        }

        public void OnReset()
        {
        }

    }
}
