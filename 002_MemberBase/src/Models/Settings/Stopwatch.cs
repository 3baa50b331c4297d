/*
 * Holds only the Countdown flag in a migration-only legacy model.
 */
using System;

namespace Member.Base.Models.Settings
{
    [Obsolete("Don't use. Legacy db model which uses only for migration.")]
    public class Stopwatch
    {
        public bool Countdown { get; set; }
    }
}
