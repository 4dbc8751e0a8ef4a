/*
 * Disposable unit of model edits, ended by Commit or Rollback.
 */
using System;

namespace LannoTo.ORDesigner.Extensibility
{
    public interface ITransaction : IDisposable
    {
        void Commit();
        void Rollback();
    }
}
