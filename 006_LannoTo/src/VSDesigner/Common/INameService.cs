/*
 * Declares the naming contract for named-object collections. Several overloads produce a unique
 * name from a proposed name, from a type, or from a name root with a starting suffix, and
 * ValidateUniqueName checks a given name. INamedObject exposes a read-write Name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.Design;


namespace LannoTo.VSDesigner.Common
{
    internal interface INameService
    {
        string CreateUniqueName(INamedObjectCollection container, string proposed);
        string CreateUniqueName(INamedObjectCollection container, System.Type type);
        string CreateUniqueName(INamedObjectCollection container, string proposed, bool validateName);
        string CreateUniqueName(INamedObjectCollection container, string proposedNameRoot, int startSuffix);
        void ValidateUniqueName(INamedObjectCollection container, string name);
    }

    public interface INamedObject
    {
        string Name { get; set; }
    }
}
