using System;

namespace IxmeLio.Gravitas
{
    /// <summary>
    /// Represents a method that returns void and takes no parameters.
    /// </summary>
    public delegate void Action();
}
