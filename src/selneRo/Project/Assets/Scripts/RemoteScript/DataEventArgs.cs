/*
 * Event payload that names a slice of a byte array by its start offset and length.
 */
using System;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    public class DataEventArgs : EventArgs
    {
        public byte[] Data { get; set; }
        public int Offset { get; set; }
        public int Length { get; set; }
    }
}
