/*
 * Flag values naming parts of a diagram; each nonzero member is a distinct power of two, so
 * several can be combined with bitwise OR.
 */
using System;

namespace LannoTo.ORDesigner
{
    [Flags]
    internal enum DiagramArea
    {
        Unset = 0,
        Unknown = 1,
        DataContext = 2,
        DataClass = 4,
        PropertiesHeader = 8,
        Property = 0x10,
        Method = 0x20,
        ScalarMethod = 0x40,
        ResultSet = 0x80,
        MethodPaneBackground = 0x100,
        Association = 0x200,
        Inheritance = 0x400,
        Function = 0x800
    }

}
