/*
 * Carries a loading progress fraction and whether loading has finished; LevelDataInitializer sends
 * values from .2 up to 1.
 */
using System;

namespace Briveno
{
    public class LoadingEventArgs : EventArgs
    {
        public LoadingEventArgs(float currentProgressPercentage, bool completed)
        {
            CurrentProgressPercentage = currentProgressPercentage;
            Completed = completed;
        }

        public float CurrentProgressPercentage { get; set; }

        public bool Completed { get; set; }
    }
}
