namespace ralneDex.Optics
{
    /// <summary>
    /// What the editor holds for one component: its docking state, its
    /// references, its position and its angles.
    /// </summary>
    internal sealed class PositionModel
    {
        /// <summary>
        /// Every reference field starts non-null: empty strings, an empty list and three-element
        /// zero arrays.
        /// </summary>
        internal string Name = "";
        internal string State = "";
        internal bool Docked;
        internal System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> References = new();
        internal string Reference = "";
        internal double[] Position = new double[3];
        internal double[] Angles = new double[3];
        internal double Gap;
        internal bool Reversed;
    }
}
