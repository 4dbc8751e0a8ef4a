// Guids.cs
using System;

namespace LannoTo.ORDesigner {
    internal class GuidList {
        public GuidList() {
        }
        /// <summary>
        /// Command set GUID; it must match the command set declared in the package's command table,
        /// or menu commands will not bind.
        /// </summary>
        public static Guid guidCommandSet = new Guid("{65A1AA03-A2C3-480E-A90F-AB7442B6F019}");
    }
}
