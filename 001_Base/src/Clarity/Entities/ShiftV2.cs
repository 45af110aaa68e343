/*
 * A shift: its id and the times it starts and ends.
 */
using System;

namespace Clarity.Entities
{
    public class ShiftV2
    {
        public int Id { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }
    }
}
