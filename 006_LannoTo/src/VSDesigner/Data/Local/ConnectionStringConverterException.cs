using System;

namespace LannoTo.VSDesigner.Data.Local
{
    /// <summary>
    /// A connection string names no local database file to convert.
    /// </summary>
    internal class ConnectionStringConverterException : Exception
    {
    }
}
